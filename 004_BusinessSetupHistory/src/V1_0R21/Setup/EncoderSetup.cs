/*
 * Describes one encoder by its identifier, type, resolution, polarity, direction mode and reset
 * flag. Equality is exact on every field, and the hash mixes all but the reset flag.
 */
using System;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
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

            // An exact type check means an instance of a derived type never equals a plain
            // EncoderSetup.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs the next field. ResetOtherEncoderOnCount is
                // left out, so hashing stays consistent with Equals.
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
