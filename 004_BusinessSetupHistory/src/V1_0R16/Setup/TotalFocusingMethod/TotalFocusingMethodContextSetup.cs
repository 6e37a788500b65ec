using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.TotalFocusingMethod {
    /// <summary>
    /// One context within a group: scan and index position, depth range and gain offset.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup> {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        public bool Equals(TotalFocusingMethodContextSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Identifier must match exactly, and each double must match within the default
            // tolerance.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        public override int GetHashCode() {
            // Uses the same multiply-by-397 and XOR scheme as the computation zone, starting from
            // Identifier, and it wraps on overflow.
            unchecked {
                var hashCode = Identifier;
                hashCode = (hashCode * 397) ^ ScanOffset.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffset.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMax.GetHashCode();
                hashCode = (hashCode * 397) ^ GainOffset.GetHashCode();
                return hashCode;
            }
        }

        public TotalFocusingMethodContextSetup Clone() {
            // All fields are value types, so this shallow copy shares nothing with the source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
