/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and a reset
 * flag, with exact equality and a hash code built from most of those fields. EncodingSetup sorts
 * lists of encoders by Identifier and compares them pairwise through this Equals.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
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
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Resolution uses double.Equals, which compares exactly with no tolerance and treats
            // NaN as equal to NaN.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the same runtime type, so an instance of a derived type never equals a base
            // instance through this overload.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field inside unchecked, so
                // overflow wraps instead of throwing; ResetOtherEncoderOnCount is not hashed,
                // which still lets equal encoders hash alike.
                var hashCode = (int) Identifier;
                hashCode = (hashCode * 397) ^ (int) EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int) Polarity * 397);
                hashCode = (hashCode * 397) ^ (int) DirectionMode;
                return hashCode;
            }
        }
    }
}
