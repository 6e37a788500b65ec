using System;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Unlike the other setups, Resolution is compared exactly with no tolerance, and the class
    /// supplies a value-based hash.
    /// </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        /// <summary>
        /// Gets or sets the identifier
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Gets or sets the encoder type
        /// </summary>
        public EncoderType EncoderType;

        /// <summary>
        /// Gets or sets the resolution in meters.
        /// The resolution determines the distance between 2 pulses of the encoder
        /// </summary>
        public double Resolution;

        /// <summary>
        /// Gets or sets the polarity
        /// </summary>
        public Polarity Polarity;

        /// <summary>
        /// Gets or sets the direction mode
        /// </summary>
        public DirectionMode DirectionMode;

        /// <summary>
        /// Gets or sets the reset flag
        /// </summary>
        public bool ResetOtherEncoderOnCount;

        /// <inheritdoc />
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

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The types must match exactly, so an instance of a derived type never equals a base
            // instance here.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EncoderSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked lets the multiply-xor wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                // ReSharper disable NonReadonlyMemberInGetHashCode
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                // Operator precedence makes this (hash * 397) xor (Polarity * 397).
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                // ResetOtherEncoderOnCount is left out of the hash. Every hashed field is also
                // compared by Equals, so equal instances still get equal hashes.
                return hashCode;
                // ReSharper restore NonReadonlyMemberInGetHashCode
            }
        }
    }
}
