/*
 * Describes the grid over which total focusing is computed, as a minimum, step and maximum for
 * each of the scan, index and depth offsets. Two grids are compared value by value with the
 * two-argument AreApproximatelyEqual overload. Hashing is constant, and Clone gives an independent
 * shallow copy.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Each axis is described by a min, step and max triple, and the index and depth triples
        /// below follow the same pattern.
        /// </summary>
        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        public double ScanoffsetIntervalMax;

        public double IndexOffsetIntervalMin;
        public double IndexOffsetIntervalStep;
        public double IndexOffsetIntervalMax;

        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalStep;
        public double DepthOffsetIntervalMax;

        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All nine values are compared, grouped by axis, so a difference in any single step
            // size makes the zones unequal.
            return

                Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&

                Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&

                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requiring the exact runtime type means a derived zone never equals a base zone
            // through this overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // MemberwiseClone copies the nine doubles, so changing the clone leaves the source
            // untouched.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
