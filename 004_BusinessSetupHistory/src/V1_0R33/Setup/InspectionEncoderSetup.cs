/*
 * Pairs an encoder axis with an encoder identifier and gives the pair value equality with a
 * matching hash code.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;

        public uint EncoderIdentifier;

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
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a derived type never equals this one
            // through the object overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            int hash = ((int)Axis);

            unchecked
            {
                // Example: an Axis with value 1 and EncoderIdentifier 5 give (1*397)^5 = 392.
                // Identifiers above int.MaxValue wrap to negative numbers in this unchecked cast.
                hash = (hash * 397) ^ ((int)(EncoderIdentifier));
            }

            return hash;
        }
    }
}
