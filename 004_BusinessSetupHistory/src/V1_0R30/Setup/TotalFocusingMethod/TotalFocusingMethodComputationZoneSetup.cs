using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Minimum, step and maximum on the scan, index and depth axes. All fields are doubles.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : System.IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        #region Public Fields

        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        public double ScanoffsetIntervalMax;

        public double IndexOffsetIntervalMin;
        public double IndexOffsetIntervalStep;
        public double IndexOffsetIntervalMax;

        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalStep;
        public double DepthOffsetIntervalMax;

        #endregion Public Fields

        #region Public Methods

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

            // All nine values compare approximately, with the library's default tolerance. Two
            // zones differing only in step are unequal.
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

            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and xors in the next field, so field order matters
                // and swapping two values changes the hash. The unchecked block lets the products
                // wrap instead of throwing.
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

        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // Every field is a double, so the memberwise copy shares nothing with the original.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }

        #endregion Public Methods
    }
}
