/*
 * Pairs an encoder axis with an encoder identifier and compares instances by both values exactly.
 */
using System;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so an instance of a derived class never equals
            // a base instance here, unlike the as-casts used by the other setup classes.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Both values are cast to int without overflow checks, so identifiers above
                // int.MaxValue wrap; axis 1 with identifier 2 gives 397 ^ 2 = 399.
                return ((int) Axis * 397) ^ (int) EncoderIdentifier;
            }
        }
    }
}
