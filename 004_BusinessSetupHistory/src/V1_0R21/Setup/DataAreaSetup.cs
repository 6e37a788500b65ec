/*
 * Describes a rectangular data area by scan and index start, end and resolution. Equality allows
 * 1e-14 per value, and Clone gives an independent copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        public bool Equals(DataAreaSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            // Unlike the sibling classes, there is no reference shortcut; an object compared with
            // itself passes every tolerance check anyway.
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
            // A constant hash keeps tolerance-equal instances in one bucket.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies every field. All of them are doubles, so the clone shares no
            // state with the source.
            var clone = MemberwiseClone() as DataAreaSetup;
            return clone;
        }
    }
}
