/*
 * Pairs an encoder axis with an encoder identifier and compares both exactly.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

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
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires identical runtime types, so through object.Equals an instance of a derived
            // class never equals a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: an Axis of value 2 and identifier 5 give (2*397)^5 = 794^5 = 799. An
                // identifier above int.MaxValue wraps to a negative int in the unchecked cast.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
