/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and reset
 * behaviour. Equality is exact field by field, with a hash code that stays consistent with it.
 */
using System;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup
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
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Resolution uses double.Equals, an exact match with no tolerance, unlike most doubles
            // in these setup classes.
            return
                Identifier == other.Identifier &&
                EncoderType == other.EncoderType &&
                Resolution.Equals(other.Resolution) &&
                Polarity == other.Polarity &&
                DirectionMode == other.DirectionMode &&
                ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base EncoderSetup through this overload.
            if (obj.GetType() != GetType()) { return false; }

            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// Combines five of the compared fields; leaving out ResetOtherEncoderOnCount still keeps
        /// equal encoders on equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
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
