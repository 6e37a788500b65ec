/*
 * Describes one encoder by its identifier, type, resolution, tolerance, polarity and direction
 * mode, and by whether counting resets the other encoder. Unlike most setups here, its doubles are
 * compared exactly, which lets the hash include them. The hash mixes the fields by multiplying by
 * 397 and xoring.
 */
using System;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public EncoderPolarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;
        
        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // Resolution and Tolerance use double.Equals, so 0.1 and 0.1000000001 differ.
            // double.Equals also treats NaN as equal to NaN.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="obj"></param>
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
            // Requires the exact runtime type, so a derived encoder never equals a base instance
            // through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing.
            unchecked
            {
                // ResetOtherEncoderOnCount is left out of the hash, and equal encoders still hash
                // equal. For example, Identifier 1 and EncoderType 2 give 1 * 397 = 397, then 397
                // ^ 2 = 399.
                var hashCode = (int)Identifier;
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
