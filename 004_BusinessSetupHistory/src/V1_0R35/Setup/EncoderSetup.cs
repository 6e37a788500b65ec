/*
 * Holds the configuration of one encoder, identified by Identifier. It gives the encoder exact
 * value equality and a hash that matches it, so that encoder lists can be compared after sorting.
 */
using System;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public UInt32 Identifier;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.EncoderType EncoderType;
        public double Resolution;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.Polarity Polarity;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Unlike most setups here, Resolution is compared exactly with double.Equals, which
            // also treats two NaN values as equal.
            return Identifier == other.Identifier && EncoderType == other.EncoderType
                && Resolution.Equals(other.Resolution)
                && Polarity == other.Polarity && DirectionMode == other.DirectionMode
                && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // A derived type never equals this one, because the runtime types must match exactly.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Every hashed field is compared exactly in Equals, so equal setups hash alike.
                // ResetOtherEncoderOnCount is compared but not hashed.
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
