/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and whether its
 * counts reset the other encoder. Equality compares every field exactly, and the hash is mixed
 * from five of those fields.
 */
using System;
using System.Security.AccessControl;
using System.Text;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// Inspection setup raw data: EncoderSetup
    /// </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        /// <summary>
        /// Encoder unique identifier
        /// </summary>
        public uint Identifier;

        public EncoderType EncoderType;

        /// <summary>
        /// The resolution of the encoder in microns.
        /// </summary>
        public double Resolution;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        /// <summary>
        /// When pulse transitions on this encoder, the other encoder value is reset
        /// </summary>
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

            // Resolution uses double.Equals, an exact match with no tolerance in which NaN equals
            // NaN.
            return Identifier == other.Identifier && EncoderType == other.EncoderType && Resolution.Equals(other.Resolution) &&
                Polarity == other.Polarity && DirectionMode == other.DirectionMode && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type is required, so a derived encoder setup never equals a base
            // instance here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ResetOtherEncoderOnCount is left out of the hash, but equal setups still hash
                // alike because every hashed field is also compared in Equals. unchecked lets the
                // cast and the multiplications wrap on overflow.
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                // Because * binds tighter than ^, Polarity is multiplied by 397 before the XOR;
                // for example hashCode 1 and Polarity 1 give 397 ^ 397 = 0.
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
