/*
 * Describes scan and index extents with their resolutions, compares them field by field with a
 * 1e-14 tolerance and can produce a copy of itself.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup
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
            // There is no reference shortcut, so comparing an instance with itself still runs all
            // six comparisons.
            if (other == null) return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14) && 
                   Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14) && 
                   Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14) && 
                   Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14) && 
                   Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14) && 
                   Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14);
        }

        public override bool Equals(object other) => Equals(other as DataAreaSetup);

        /// <summary>
        /// Every instance hashes to 0, which keeps hash-based collections consistent with the
        /// tolerance-based Equals but places all instances in one bucket.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// MemberwiseClone copies the six doubles, and since the type has no reference fields the
        /// copy is fully independent.
        /// </summary>
        public DataAreaSetup Clone() => MemberwiseClone() as DataAreaSetup;
    }
}
