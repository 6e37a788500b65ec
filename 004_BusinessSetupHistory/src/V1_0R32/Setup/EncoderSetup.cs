/*
 * Describes one encoder by its identifier, type, resolution, polarity, direction mode and reset
 * behaviour, with exact value equality and a matching hash code.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Resolution uses double.Equals, so it must match exactly rather than within
            // DoublePrecision.
            return Identifier == other.Identifier && EncoderType == other.EncoderType && Resolution.Equals(other.Resolution) && Polarity == other.Polarity && DirectionMode == other.DirectionMode && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so an instance of a derived class never equals an
            // EncoderSetup.
            if (obj.GetType() != GetType()) return false;
            return Equals((EncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int) Identifier;
                hashCode = (hashCode * 397) ^ (int) EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                // Multiplication binds tighter than ^, so Polarity is itself multiplied by 397
                // before the XOR. ResetOtherEncoderOnCount is not hashed; leaving it out only adds
                // collisions, and equal encoders still get equal hashes.
                hashCode = (hashCode * 397) ^ (int) Polarity * 397;
                hashCode = (hashCode * 397) ^ (int) DirectionMode;
                return hashCode;
            }
        }
    }
}
