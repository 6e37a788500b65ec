/*
 * Links a scan axis to the encoder that drives it, by identifier. Two links are equal only when
 * both the axis and the encoder identifier match and the runtime types are identical.
 */
using System;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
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
            return (Axis == other.Axis) && (EncoderIdentifier == other.EncoderIdentifier);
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
            // Requires identical runtime types, so a derived instance never equals a base one.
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
                // Example: an Axis cast to 1 with EncoderIdentifier 5 gives 397 ^ 5 = 392.
                return ((int) Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
