/*
 * Holds one encoder's identifier, type, resolution, tolerance, polarity, direction mode and reset
 * flag. Unlike most setups here, it compares every field exactly, doubles included, so Resolution
 * 0.1 and 0.1000001 differ. That exactness is what lets GetHashCode fold in the hashes of
 * Resolution and Tolerance.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using Enums;

    /// <summary>
    /// Represent a mechanical object containing a sensor, scaled in a metric system
    /// and producing position events 
    /// </summary>
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        #region Members

        /// <summary>
        /// EncodingSetup sorts its encoder list by this value before comparing lists.
        /// </summary>
        public uint Identifier;

        public EncoderType EncoderType;

        public double Resolution;

        public double Tolerance;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        public bool ResetOtherEncoderOnCount;
        #endregion Members

        #region IEquatable
        public bool Equals(EncoderSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Identifier.Equals(other.Identifier) &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) &&
                   Polarity == other.Polarity &&
                         DirectionMode == other.DirectionMode &&
                      ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type test means a derived-class instance never equals a base EncoderSetup
            // through this overload, even with the same fields.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier and the enums are cast to int and mixed with the double hashes by
            // repeated multiply-by-397 and XOR. ResetOtherEncoderOnCount is left out, so setups
            // differing only in that flag share a hash yet are unequal.
            return ((((((((int)this.Identifier * 397) ^ (int)this.EncoderType) * 397) ^ this.Resolution.GetHashCode()) * 397) ^ this.Tolerance.GetHashCode()) * 397 ^ (int)this.Polarity * 397) * 397 ^ (int)this.DirectionMode;

        }
        #endregion IEquatable
    }
}
