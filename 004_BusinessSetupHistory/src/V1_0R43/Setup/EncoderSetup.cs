/*
 * Holds one encoder's identifier, type, resolution, tolerance, polarity, direction and reset
 * option, with exact value equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class EncoderSetup : IEquatable<EncoderSetup> {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public double Tolerance;
        public EncoderPolarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other) {
            if (ReferenceEquals(null, other)) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Resolution and Tolerance use double.Equals, so unlike most setups here they must
            // match exactly; 0.1 and 0.1000001 are unequal.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        /// <summary>
        /// The runtime types must match exactly, so an instance of a derived class never equals a
        /// plain EncoderSetup; after that check the typed Equals decides.
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != this.GetType()) {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// Mixes identifier, type, resolution, tolerance, polarity and direction with
        /// multiply-by-397 and XOR, under unchecked so overflow wraps. ResetOtherEncoderOnCount is
        /// left out, so encoders that differ only in that flag share a hash.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = this.Identifier.GetHashCode();

                hashCode = (hashCode * 397) ^ (int)this.EncoderType;
                hashCode = (hashCode * 397) ^ this.Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Tolerance.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)this.Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)this.DirectionMode;

                return hashCode;
            }
        }
    }
}
