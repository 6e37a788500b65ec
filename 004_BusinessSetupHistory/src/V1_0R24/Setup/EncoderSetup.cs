/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and reset
 * behaviour. Equality is exact, and the hash is built from most of the same fields.
 */
using System;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public Enums.EncoderType EncoderType;
        public double Resolution;
        public Enums.Polarity Polarity;
        public Enums.DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact runtime type, so this overload never treats an instance of a
            // derived type as equal to an EncoderSetup.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                // Multiplication binds tighter than ^, so Polarity is multiplied by 397 before it
                // is mixed in. ResetOtherEncoderOnCount is not hashed, which cannot make equal
                // encoders hash differently.
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
