/*
 * Defines the zone to compute over as three min/step/max intervals, along scan, index and depth.
 * Two zones are equal only when all nine doubles match within the library's default tolerance.
 * Equals(object) routes to the typed Equals after an exact runtime-type check.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Each axis is a min, step and max triple, and equality compares the nine values
        /// independently of each other.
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

        #region IEquatable

        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The && chain stops at the first value that falls outside the tolerance.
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

        #region Equality

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Because the runtime types must match exactly, an instance of a derived type is never
            // equal to a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        #region Equality

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
        #endregion
#endregion

        #endregion

        #region Clone

        /// <summary>
        /// Every field is a double, so the memberwise copy is fully independent of the source.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }       
        #endregion

    }
}
