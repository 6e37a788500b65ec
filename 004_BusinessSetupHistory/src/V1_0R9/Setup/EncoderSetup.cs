/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and whether a
 * count resets the other encoder, and compares two encoders exactly. Equals(object) accepts only
 * an object of exactly the same runtime type, so an instance of a derived class never equals a
 * base one.
 */
using System;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint    Identifier;
        public EncoderType EncoderType;
        public double        Resolution;
        public Polarity      Polarity;
        public DirectionMode DirectionMode;
        public bool          ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Resolution uses double.Equals, an exact match, so 0.1 and 0.1000000001 differ; this
            // matches hashing Resolution below.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// ResetOtherEncoderOnCount is left out of the hash. Equals still checks it, so setups that
        /// differ only there share a hash but are unequal.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = (int)Identifier;
                hash = hash * 397 ^ (int)EncoderType;
                hash = hash * 397 ^ Resolution.GetHashCode();
                hash = hash * 397 ^ (int)Polarity * 397;
                hash = hash * 397 ^ (int)DirectionMode;
                return hash;
            }
        }
    }
}
