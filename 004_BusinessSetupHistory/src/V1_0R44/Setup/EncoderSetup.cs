/*
 * Records one encoder's identifier, type, resolution, tolerance, polarity, direction mode and
 * reset behaviour, and compares instances exactly field by field. Unlike most setups here, the
 * doubles use Double.Equals with no tolerance, so 0.1 and 0.1000000001 differ.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public UInt32 Identifier;
        public EncoderType EncoderType;
        public Double Resolution;
        public Double Tolerance;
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
            return
                Identifier == other.Identifier &&
                EncoderType == other.EncoderType &&
                Resolution.Equals(other.Resolution) &&
                Tolerance.Equals(other.Tolerance) &&
                Polarity == other.Polarity &&
                DirectionMode == other.DirectionMode &&
                ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        /// <summary>
        /// Requires the exact runtime type to match, so an instance of a derived class never equals
        /// a base EncoderSetup through this overload.
        /// </summary>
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
            return obj.GetType() == GetType() && Equals((EncoderSetup) obj);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // ResetOtherEncoderOnCount is not hashed; equal objects still hash alike because
                // every hashed field is also compared exactly.
                var hashCode = (Int32) Identifier;
                hashCode = (hashCode * 397) ^ (Int32) EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                // Multiplication binds tighter than XOR, so Polarity is scaled by 397 before being
                // combined.
                hashCode = (hashCode * 397) ^ (Int32) Polarity * 397;
                hashCode = (hashCode * 397) ^ (Int32) DirectionMode;
                return hashCode;
            }
        }
    }
}
