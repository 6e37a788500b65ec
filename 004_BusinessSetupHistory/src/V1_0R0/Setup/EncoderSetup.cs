/*
 * Holds one encoder's settings and compares them by value. Equals(object) accepts only the exact
 * same runtime type, then Equals(EncoderSetup) compares all six fields exactly, including
 * Resolution, with no tolerance. The hash mixes five of the fields with the multiplier 397 under
 * unchecked arithmetic.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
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
                // An Identifier above int.MaxValue wraps negative without throwing inside
                // unchecked, so 4294967295 becomes -1.
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                // Multiplication binds tighter than XOR, so Polarity is multiplied by 397 before
                // it is mixed in.
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                // ResetOtherEncoderOnCount does not feed the hash, so instances that differ only
                // in it share a hash, and Equals still tells them apart.
                return hashCode;
            }
        }
    }
}
