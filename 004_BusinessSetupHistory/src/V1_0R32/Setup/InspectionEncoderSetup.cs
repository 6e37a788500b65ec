/*
 * Pairs an encoder identifier with the axis it drives and compares both exactly. That exact match
 * lets the hash combine the two fields directly, so equal setups always get equal hash codes.
 */
using System;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public UInt32 EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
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
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the same runtime type, so an instance of a derived class never equals a
            // base instance, even when the fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, Axis cast to 1 and identifier 5 give 397 ^ 5 = 392. Identifiers
                // above Int32.MaxValue wrap to negative values through the cast.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
