/*
 * Maps an inspection axis to the identifier of the encoder that drives it, with equality on both
 * fields and a hash built from them.
 */
using System;
using Enums = BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public Enums.EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis
                   && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime types must match, so an instance of a derived type never equals a plain
            // InspectionEncoderSetup.
            if (obj.GetType() != GetType())
                return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hashCode = (int)Axis;
                // Example: an Axis with underlying value 1 and EncoderIdentifier 5 give 1*397 ^ 5
                // = 392.
                hashCode = hashCode * 397 ^ (int)EncoderIdentifier;
                return hashCode;
            }
        }
    }
}
