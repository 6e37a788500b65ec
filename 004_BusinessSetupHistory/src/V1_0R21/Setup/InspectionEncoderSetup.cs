/*
 * Maps one inspection axis to the identifier of the encoder that drives it. Equality and hashing
 * use both fields exactly.
 */
using System;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object? obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type check means a derived instance never equals a plain
            // InspectionEncoderSetup.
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
                // For an Axis value of 1 and encoder identifier 2: 1*397 ^ 2 = 399.
                var hashCode = (int)Axis;
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;
                return hashCode;
            }
        }
    }
}
