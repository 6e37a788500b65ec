/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and a reset
 * flag. Both Equals overloads end in the typed one, and the hash is built from most of the same
 * fields.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R16.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        /// <summary>
        /// Resolution is compared with double.Equals rather than within a tolerance, so two values
        /// that differ by any rounding amount are unequal. The other fields must match exactly.
        /// </summary>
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

            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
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

            // Because the runtime types must match exactly, an instance of a derived class never
            // equals a base instance, even with identical fields.
            return obj.GetType() == this.GetType() && Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// Uses the multiply-by-397-then-xor pattern inside unchecked, so overflow wraps.
        /// ResetOtherEncoderOnCount is left out, which still gives equal instances equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
