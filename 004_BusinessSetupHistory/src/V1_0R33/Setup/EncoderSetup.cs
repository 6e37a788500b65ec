/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and a reset
 * flag, with value equality and a matching hash code. Every field is compared exactly, Resolution
 * included, unlike the tolerance used in other setups. EncodingSetup sorts its encoders by
 * Identifier and compares them through this Equals.
 */
#region

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// Encodersetup class.
    /// </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        #region Public Fields

        public uint Identifier;
        
        public EncoderType EncoderType;

        public double Resolution;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        public bool ResetOtherEncoderOnCount;

        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public bool Equals(EncoderSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || (Identifier == other.Identifier
                                                    && EncoderType == other.EncoderType
                                                    && Resolution.Equals(other.Resolution)
                                                    && Polarity == other.Polarity
                                                    && DirectionMode == other.DirectionMode
                                                    && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount);
        }

        /// <inheritdoc />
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

            // Requires the exact runtime type, so through this overload an instance of a derived
            // class is never equal to a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The unchecked block lets the multiply-by-397 steps and the uint Identifier cast wrap
            // instead of throwing on overflow.
            unchecked
            {
                // ReSharper disable NonReadonlyFieldInGetHashCode
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                // ResetOtherEncoderOnCount is not mixed in. Equal encoders still get equal hashes,
                // because every hashed field is compared in Equals.
                return hashCode;
                // ReSharper restore NonReadonlyFieldInGetHashCode
            }
        }
        #endregion
    }
}
