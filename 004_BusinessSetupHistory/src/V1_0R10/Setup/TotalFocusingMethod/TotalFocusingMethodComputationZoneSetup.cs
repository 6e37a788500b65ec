using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod
{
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
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every bound and step uses the two-argument tolerance overload rather than exact
            // comparison.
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
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply by 397 wrap on overflow instead of throwing in
            // a checked build.
            unchecked
            {
                // Fields are folded in declaration order: multiply the running hash by 397, then
                // XOR the next field's hash.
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
        /// A shallow copy is complete here because every field is a double, so the copy shares no
        /// references with the original.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
