/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and whether its
 * count resets the other encoder. Equality covers all six fields, and the hash is built to match
 * it.
 */
using System;
using Enums = BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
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

            // Resolution uses exact double equality rather than a tolerance, which keeps it
            // consistent with the Resolution hash below.
            return Identifier == other.Identifier
                && EncoderType == other.EncoderType
                && Resolution.Equals(other.Resolution)
                && Polarity == other.Polarity
                && DirectionMode == other.DirectionMode
                && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Only an object of exactly this runtime type can be equal, so an instance of a
            // derived type never equals a plain EncoderSetup.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EncoderSetup)obj);
        }

        /// <inheritdoc />
		public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hashCode = (int)Identifier;
                hashCode = hashCode * 397 ^ (int)EncoderType;
                hashCode = hashCode * 397 ^ Resolution.GetHashCode();
                // Multiplication binds tighter than ^, so Polarity is multiplied by 397 before the
                // XOR. ResetOtherEncoderOnCount is left out, and equal encoders still get equal
                // hashes.
                hashCode = hashCode * 397 ^ (int)Polarity * 397;
                hashCode = hashCode * 397 ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
