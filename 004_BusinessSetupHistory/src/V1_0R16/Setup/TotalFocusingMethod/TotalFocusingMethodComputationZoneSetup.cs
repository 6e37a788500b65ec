/*
 * Describes the TFM computation zone as three intervals, each a minimum, step and maximum, along
 * scan, index and depth offsets. Equality needs all nine doubles to agree within the default
 * tolerance of Comparison.AreApproximatelyEqual. Equals(object) accepts only exact instances of
 * this class.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.TotalFocusingMethod {
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup> {
        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        public double ScanoffsetIntervalMax;
        public double IndexOffsetIntervalMin;
        public double IndexOffsetIntervalStep;
        public double IndexOffsetIntervalMax;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalStep;
        public double DepthOffsetIntervalMax;

        public bool Equals(TotalFocusingMethodComputationZoneSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Each of the nine values is compared on its own; no relation between minimum, step
            // and maximum is checked here.
            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // A derived-type object is rejected here before the typed Equals runs.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        public override int GetHashCode() {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies every field, and because all nine are doubles the clone shares no
        /// state with the original. The as cast cannot fail, since the copy has this object's
        /// runtime type.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone() {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
