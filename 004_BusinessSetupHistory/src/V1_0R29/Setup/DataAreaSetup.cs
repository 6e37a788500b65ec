/*
 * Holds a data area as scan and index ranges, each with a start, end and resolution, and compares
 * two areas field by field within a tolerance of 1e-14. A constant hash and a shallow Clone
 * complete the type.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        /// <summary>
        /// Each of these doubles, and each index value below, must match the other instance within
        /// 1e-14 for Equals to succeed.
        /// </summary>
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;

        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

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

        public override int GetHashCode()
        {
            // Equals allows a tolerance, so a single constant hash keeps approximately equal areas
            // on the same hash code.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies the six doubles, so the copy can change without affecting the
            // source.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
