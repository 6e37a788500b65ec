using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Region-of-interest grid given as min, step and max on the scan, index and depth axes.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Minimum scan direction offset of the region of interest where the best focal law is calculated.
        /// </summary>
        public double ScanOffsetIntervalMin;

        /// <summary>
        /// Scan direction offset step in the region of interest where the best focal law is calculated.
        /// </summary>
        public double ScanOffsetIntervalStep;

        /// <summary>
        /// Maximum scan direction offset of the region of interest where the best focal law is calculated.
        /// </summary>
        public double ScanoffsetIntervalMax;

        /// <summary>
        /// Minimum index direction offset of the region of interest where the best focal law is calculated.
        /// </summary>
        public double IndexOffsetIntervalMin;

        /// <summary>
        /// Index direction offset step in the region of interest where the best focal law is calculated.
        /// </summary>
        public double IndexOffsetIntervalStep;

        /// <summary>
        /// Maximum index direction offset of the region of interest where the best focal law is calculated.
        /// </summary>
        public double IndexOffsetIntervalMax;

        /// <summary>
        /// Minimum depth direction offset of the region of interest where the best focal law is calculated.
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Depth direction offset step in the region of interest where the best focal law is calculated.
        /// </summary>
        public double DepthOffsetIntervalStep;

        /// <summary>
        /// Maximum depth direction offset of the region of interest where the best focal law is calculated.
        /// </summary>
        public double DepthOffsetIntervalMax;

        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // All nine values use the call's default tolerance, so GetHashCode below returns a
            // constant.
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

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a derived-type instance never equals this one through
            // object.Equals.
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// The class holds only doubles, so the member-wise copy shares nothing with the source.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
