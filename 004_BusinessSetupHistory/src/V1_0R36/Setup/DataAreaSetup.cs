/*
 * Holds the scan and index extent and resolution of a data area, compares two areas field by field
 * with the approximate comparison, and can copy itself.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class DataAreaSetup : System.IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other == null) return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd)
                   && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// A constant hash puts every area in one bucket, which stays consistent with the
        /// approximate Equals at the cost of lookups.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies the six doubles, so the clone shares no state with the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
