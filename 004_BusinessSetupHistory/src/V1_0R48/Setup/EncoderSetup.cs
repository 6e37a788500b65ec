/*
 * Describes an encoder by identifier, type, resolution, tolerance, polarity, direction mode and a
 * reset flag, and compares two encoders exactly on all seven fields. The untyped Equals also
 * rejects any object whose runtime type differs from this one, so an instance of a derived type
 * never equals a base instance.
 */
using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        #region Members

        /// <summary>
        ///   Gets unique identifier of the encoder
        /// </summary>
        public uint Identifier;

        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public EncoderPolarity Polarity;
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

            // Resolution and Tolerance use double.Equals, an exact comparison with no tolerance,
            // under which NaN equals NaN.
            return (Identifier == other.Identifier) &&
                   (EncoderType == other.EncoderType) &&
                   Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) &&
                   (Polarity == other.Polarity) &&
                   (DirectionMode == other.DirectionMode) &&
                   (ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount);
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

        /// <summary>
        /// Mixes the identifier, type, resolution, tolerance, polarity and direction mode.
        /// ResetOtherEncoderOnCount is left out, which still keeps equal encoders hashing equal.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                // Because * binds tighter than ^, the polarity value is itself multiplied by 397
                // before the XOR.
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
        #endregion
    }
}
