/*
 * Holds one encoder's identifier, type, resolution, tolerance, polarity, direction mode and reset
 * flag, and compares two encoders field by field with no tolerance.
 */
using System;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    /// <summary> Encoder derived setup </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        #region Class members

        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public EncoderPolarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        #endregion

        #region Comparison

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Resolution and Tolerance use double.Equals, an exact comparison, unlike the
            // tolerance-based checks elsewhere in the setup tree.
            return Identifier == other.Identifier && EncoderType == other.EncoderType && Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) && Polarity == other.Polarity && DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime-type test keeps an instance of a derived type from comparing equal to an
            // instance of the base type.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                // Polarity is multiplied by 397 before the xor, on top of the usual multiply.
                // ResetOtherEncoderOnCount does not enter the hash at all.
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }

        #endregion
    }
}
