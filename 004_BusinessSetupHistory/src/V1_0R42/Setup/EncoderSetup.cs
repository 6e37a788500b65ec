/*
 * Describes one encoder by identifier, type, resolution, tolerance, polarity, direction mode and a
 * reset flag, and gives value equality over all seven fields. Unlike the tolerant comparisons in
 * the neighbouring setups, Resolution and Tolerance are matched with double.Equals. They must
 * therefore be exactly equal values, and under double.Equals NaN equals NaN. The object overload
 * rejects other runtime types before delegating to the typed Equals.
 */
using System;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public EncoderPolarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The enums and the identifier are compared with ==, and the doubles with
            // double.Equals, so no tolerance applies anywhere in this comparison.
            return Identifier == other.Identifier 
                   && EncoderType == other.EncoderType 
                   && Resolution.Equals(other.Resolution)
                   && Tolerance.Equals(other.Tolerance)
                   && Polarity == other.Polarity
                   && DirectionMode == other.DirectionMode
                   && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            // The exact runtime type check keeps an instance of a derived class from being equal
            // to a base instance through this overload.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((EncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The fields are mixed with multiplier 397 inside unchecked, so overflow wraps
                // instead of throwing. ResetOtherEncoderOnCount is not mixed in, which still lets
                // equal instances agree on every hashed field.
                int hashCode = Identifier.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
