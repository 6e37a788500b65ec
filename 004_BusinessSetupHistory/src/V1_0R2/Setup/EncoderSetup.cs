/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and reset
 * behavior, with value equality and a matching hash. Unlike most setups here, Resolution is
 * compared exactly, and Equals(object) accepts only an object of exactly this runtime type.
 */
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create encoder setup element
    /// </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;
        #region IEquatable implementation

        /// <summary>
        /// Gets a value indicating whether the two objects are equal.
        /// </summary>
        /// <param name="other">Other.</param>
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
            // Resolution uses double.Equals, so 0.1 and 0.1000000001 are unequal; this exact
            // comparison is what lets GetHashCode include Resolution.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means an instance of a derived type never equals an
            // EncoderSetup here.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// ResetOtherEncoderOnCount is left out, which still keeps equal objects on one hash since
        /// they agree on every included field. The casts run unchecked, so an Identifier above
        /// int.MaxValue wraps to a negative start value.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
        #endregion
    }
}
