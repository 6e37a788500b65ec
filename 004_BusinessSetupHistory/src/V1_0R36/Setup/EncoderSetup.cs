/*
 * Describes one encoder, its identifier, type, resolution, polarity, direction mode and reset
 * behaviour, with exact equality and a hash built from the same fields.
 */
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class EncoderSetup : System.IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Resolution is compared with double.Equals, so the values must match exactly, unlike
            // the approximate comparison used in other setups.
            return Identifier == other.Identifier
                && EncoderType == other.EncoderType
                && Resolution.Equals(other.Resolution)
                && Polarity == other.Polarity
                && DirectionMode == other.DirectionMode
                && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        /// <summary>
        /// The GetType check means an instance of a derived type never equals an EncoderSetup, even
        /// with the same field values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// Fields are mixed with the multiplier 397 inside unchecked, so overflow wraps around
        /// instead of throwing; ResetOtherEncoderOnCount does not affect the hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
