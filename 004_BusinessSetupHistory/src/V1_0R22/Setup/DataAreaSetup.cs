/*
 * Holds the scan and index start, end and resolution of a data area, compares them approximately,
 * and can copy itself.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup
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

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, so any two instances that Equals accepts share a hash,
            // and hashed collections place all of them in one bucket.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // MemberwiseClone gives a shallow copy; since every field is a double, the copy shares
            // no state with the original.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
