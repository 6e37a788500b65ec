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
            // All nine values use the call's default tolerance. GetHashCode below hashes the exact
            // doubles, not values within this tolerance.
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
            // unchecked lets the multiply by 397 wrap around the int range instead of throwing
            // OverflowException in a checked build. Each step multiplies the running hash by 397,
            // then XORs the next field. Example: hashes 1 then 2 give (1*397)^2 = 399.
            unchecked
            {
                var hashCode = ScanOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ ScanOffsetIntervalStep.GetHashCode();
                hashCode = (hashCode * 397) ^ ScanoffsetIntervalMax.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffsetIntervalStep.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffsetIntervalMax.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalStep.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMax.GetHashCode();
                return hashCode;
            }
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
