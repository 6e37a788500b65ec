/*
 * Holds a computation zone as a minimum, step and maximum on each of three axes: scan offset,
 * index offset and depth offset. Equality checks all nine doubles with
 * Comparison.AreApproximatelyEqual, and the object overload requires the exact runtime type.
 * TotalFocusingMethodContextGroupSetups.Clone calls Clone so that each copied group gets its own
 * zone.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : System.IEquatable<TotalFocusingMethodComputationZoneSetup>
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
            // Comparing runtime types rather than using is keeps equality symmetric between this
            // class and any subclass.
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies every field, and all nine are doubles, so the copy shares nothing
        /// with the original. Changing either one afterwards leaves the other untouched.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        { 
            // The as cast does not fail here, because MemberwiseClone returns an object of this
            // instance's runtime type.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }

    }
}
