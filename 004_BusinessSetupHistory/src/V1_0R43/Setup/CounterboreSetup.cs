/*
 * Counterbore geometry made of a type and three slope values; two counterbores are equal when the
 * type matches exactly and each slope value is approximately equal.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class CounterboreSetup:IEquatable<CounterboreSetup> {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight);
        }

        public override bool Equals(object other) {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Only Type feeds the hash, because it is the one field Equals matches exactly.
        /// </summary>
        public override int GetHashCode() {
            return Type.GetHashCode();
        }
    }
}
