/*
 * Describes one encoder by identifier, type, resolution, tolerance, polarity, direction mode and
 * reset behaviour. Equality compares every field exactly, with the doubles compared through
 * double.Equals rather than a tolerance. The hash is built from most of the same values.
 */
using System;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public UInt32 Identifier;

        public EncoderType EncoderType;

        public double Resolution;

        public double Tolerance = 0.0;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        public bool ResetOtherEncoderOnCount;
        #region IEquatable
        public bool Equals(EncoderSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return Identifier == other.Identifier && EncoderType == other.EncoderType && Resolution.Equals(other.Resolution) && Tolerance.Equals(other.Tolerance) && Polarity == other.Polarity && DirectionMode == other.DirectionMode && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Runtime types must match exactly, so an instance of a derived class never equals a
            // plain EncoderSetup through this overload.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // The unchecked block lets the 397 multiplications overflow and wrap.
            // ResetOtherEncoderOnCount is not mixed in, so encoders that differ only there share a
            // hash.
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
        #endregion
    }
}
