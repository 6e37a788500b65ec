/*
 * Describes one encoder: identifier, type, resolution, tolerance, polarity, direction mode and
 * whether a count resets another encoder. Unlike most setups here, it compares Resolution and
 * Tolerance with exact double equality. The object override also rejects instances of a different
 * runtime type.
 */
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // double.Equals is exact, so 0.1 and 0.1000000000000001 differ. It also treats NaN as
            // equal to NaN.
            return (Identifier == other.Identifier)
                   && (EncoderType == other.EncoderType)
                   && (Resolution.Equals(other.Resolution))
                   && (Tolerance.Equals(other.Tolerance))
                   && (Polarity == other.Polarity)
                   && (DirectionMode == other.DirectionMode)
                   && (ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount);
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
            // Because of the exact type check, an instance of a derived type never equals a plain
            // EncoderSetup through this override.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ResetOtherEncoderOnCount is left out of the hash, which still keeps equal
                // encoders hashing alike. The exact double hashes match the exact comparisons in
                // Equals.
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
