/*
 * Describes one encoder and matches two encoders field by field. Unlike most setups here,
 * Resolution and Tolerance are compared exactly with double.Equals, and Equals(object) accepts
 * only an object of the exact same runtime type.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public EncoderPolarity Polarity;
        public DirectionMode DirectionMode;

        /// <summary>
        ///     This encoder will reset the other encoder when it reaches its acquisition start position
        /// </summary>
        public bool ResetOtherEncoderOnCount;

        /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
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

            // double.Equals requires an exact match and treats two NaN values as equal, so 0.1 and
            // 0.1000001 differ here.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) &&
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

            // A subclass instance never equals an EncoderSetup, even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// ResetOtherEncoderOnCount is left out of the hash, which keeps equal instances hashing
        /// alike because it only narrows equality.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
