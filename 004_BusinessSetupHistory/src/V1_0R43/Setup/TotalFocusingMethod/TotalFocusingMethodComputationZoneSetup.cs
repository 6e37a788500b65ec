using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Computation grid over scan, index and depth, each given as a minimum, a step and a maximum.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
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
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // All nine values use the default tolerance of AreApproximatelyEqual.
            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
                && Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
                && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
                return false;
            if (ReferenceEquals(this, obj)) 
                return true;
            if (obj.GetType() != GetType()) 
                return false;

            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        /// <summary>
        /// Uses the usual multiply-by-397-then-XOR fold. For example, if the first two field hashes
        /// were 1 and 2, the running value becomes 397 ^ 2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets the product wrap on overflow instead of throwing in a checked build.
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
        /// Every field is a double, so the memberwise copy shares no state with the original.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone() =>
            MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
    }
}
