/*
 * Describes one encoder's settings and compares two of them field by field, with exact matches on
 * every field, the resolution double included. The hash mixes every field except the reset flag,
 * so two setups that differ only in that flag hash alike while Equals still reports them unequal.
 */
using System;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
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

            // Resolution uses exact double equality rather than a tolerance, so values that differ
            // only by rounding compare unequal.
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
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact runtime type, so a subclass instance never equals an
            // EncoderSetup, even when all fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((EncoderSetup)obj);
        }
        public override int GetHashCode()
        {
            // The multiply-and-xor steps can exceed the int range; unchecked lets them wrap
            // instead of throwing under checked arithmetic.
            unchecked
            {
                // Identifier values above int.MaxValue turn negative in this cast, which still
                // yields a usable hash seed.
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
