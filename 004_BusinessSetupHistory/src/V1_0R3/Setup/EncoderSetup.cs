/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and a reset
 * flag. Equality is exact on every field, and the hash is built from five of them.
 */
using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public Double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return (Identifier == other.Identifier) &&
                (EncoderType == other.EncoderType) &&
                Resolution.Equals(other.Resolution) &&
                Polarity == other.Polarity &&
                DirectionMode == other.DirectionMode &&
                ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so an instance of a derived class never equals an
            // EncoderSetup.
            if (obj.GetType() != GetType()) return false;
            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 mixing wrap around on overflow instead of
            // throwing. The reset flag is left out, and equal setups still hash alike.
            unchecked
            {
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
