/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and reset flag,
 * and compares every field exactly, including the double resolution.
 */
using System;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Resolution uses double.Equals, so 0.1 and 0.1000000001 differ, and NaN equals NaN.
            return Identifier == other.Identifier && EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution)
                   && Polarity == other.Polarity && DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact runtime type, so an instance of a derived type never equals a
            // plain EncoderSetup through this overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // Mixes the fields with multipliers of 397. ResetOtherEncoderOnCount is left out, and
            // encoders that Equals accepts still get equal hashes.
            return ((((((int)Identifier * 397) ^ (int)EncoderType) * 397) ^ Resolution.GetHashCode()) * 397 ^
                   (int)Polarity * 397) * 397
                   ^ (int)DirectionMode;
        }
    }
}
