using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class describes an encoder.
    /// </summary>
    public class EncoderSetup : System.IEquatable<EncoderSetup>
    {
        /// <summary>
        /// Get the encoder identifier.
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Get the encoder type.
        /// </summary>
        public EncoderType EncoderType;

        /// <summary>
        /// Get the encoder resolution(mm).
        /// </summary>
        public double Resolution;

        /// <summary>
        /// Get the encoder polarity.
        /// </summary>
        public Polarity Polarity;

        /// <summary>
        /// Get the encoder direction mode.
        /// </summary>
        public DirectionMode DirectionMode;

        /// <summary>
        /// Get whether to reset this encoder when the other encoder counts 1.
        /// </summary>
        public bool ResetOtherEncoderOnCount;

        /// <inheritdoc />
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

            // Resolution is compared exactly rather than with DoublePrecision. This keeps Equals
            // consistent with GetHashCode, which hashes Resolution's own value.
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
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived type never equals a base
            // instance, even when every field is identical.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                // ResetOtherEncoderOnCount is left out of the hash. Equal encoders still hash
                // alike, because every hashed field is also compared in Equals.
                int result = (int)Identifier;
                result = (result * 397) ^ (int)EncoderType;
                result = (result * 397) ^ Resolution.GetHashCode();
                result = (result * 397) ^ (int)Polarity * 397;
                result = (result * 397) ^ (int)DirectionMode;
                return result;
            }
        }
    }
}
