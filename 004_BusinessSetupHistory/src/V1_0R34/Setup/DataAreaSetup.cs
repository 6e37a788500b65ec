/*
 * Stores a data area's scan and index start, end and resolution, and compares two areas field by
 * field. Each double must match within the tolerance 1e-14, which is passed to
 * Comparison.AreApproximatelyEqual. Clone returns a copy whose fields are independent of the
 * original, because all six fields are doubles.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The chain stops at the first field outside the tolerance.
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14) &&
                Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14) &&
                Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// All instances share one hash code, so areas that Equals accepts within the tolerance
        /// cannot land in different hash buckets.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
