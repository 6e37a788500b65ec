/*
 * Defines the zone that a total focusing computation covers, as a min, step and max interval for
 * each of the scan, index and depth offsets. Equals compares all nine doubles with the Comparison
 * helper's default margin. Equals(object) adds null, identity and exact-type checks before it
 * casts. Clone returns a field-by-field copy.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : System.IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        #region Public Fields

        /// <summary>
        /// Nothing here checks that a minimum lies below its maximum or that a step is positive.
        /// Callers must supply consistent intervals.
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

            // The nine values are compared in a fixed order, and the first mismatch ends the
            // chain. A zone whose only difference is DepthOffsetIntervalStep still compares all
            // the scan and index fields first.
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
            // An object of a derived type fails here even when all nine values match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Every field is a double, so the memberwise copy shares no state with the original and
        /// can be changed freely.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }

        #endregion Public Methods
    }
}
