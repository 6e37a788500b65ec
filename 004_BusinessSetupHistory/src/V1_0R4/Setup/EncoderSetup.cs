/*
 * Describes one encoder and compares encoders field by field, with a hash built from most of the
 * same fields so that equal encoders hash alike.
 */
using System;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Encoder setup.
    /// </summary>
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Resolution uses double.Equals, so it must match exactly rather than within
            // BusinessSetup.DoublePrecision, and two NaN values count as equal.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // A subclass instance never equals a base instance here, because the runtime types
            // must be identical.
            if (obj.GetType() != GetType()) { return false; }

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
                // is combined.
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                // ResetOtherEncoderOnCount is left out of the hash, which still keeps equal
                // encoders hashing alike.
                return hashCode;
            }
        }
    }
}
