/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and whether
 * counting resets another encoder, with exact value equality over all six fields. Unlike most
 * setups here, Resolution is compared with double.Equals rather than within a tolerance.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;

        public EncoderType EncoderType;

        public double Resolution;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        public bool ResetOtherEncoderOnCount;

        #region Equality and hashing

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return
                Identifier == other.Identifier &&
                EncoderType == other.EncoderType &&
                Resolution.Equals(other.Resolution) &&
                Polarity == other.Polarity &&
                DirectionMode == other.DirectionMode &&
                ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // an EncoderSetup.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The block is unchecked, so overflow wraps instead of throwing. Example:
                // Identifier 2 and EncoderType 1 give (2 * 397) ^ 1 = 795 before Resolution is
                // mixed in. ResetOtherEncoderOnCount is left out of the hash.
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }

        #endregion
    }
}
