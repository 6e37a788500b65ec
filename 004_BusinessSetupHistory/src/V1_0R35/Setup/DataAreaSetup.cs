/*
 * Describes a rectangular data area by its start, end and resolution on the scan axis and the
 * index axis. It also gives the area tolerance-based equality and a copy method.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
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
            if (other == null) { return false; }

            // All six values must agree within 1e-14. There is no reference shortcut, so comparing
            // an instance with itself still checks all six.
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14)
                && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14)
                && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Every field is compared within a tolerance, so every instance shares one hash code.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // All fields are doubles, so the memberwise copy shares no state with the source.
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
