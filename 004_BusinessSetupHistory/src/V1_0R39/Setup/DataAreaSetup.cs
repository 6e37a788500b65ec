/*
 * Bounds the recorded area by start, end and resolution along the scan and index axes. All six
 * numbers are compared within BusinessSetup.DoublePrecision, and Clone makes a shallow copy.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R39.Setup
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
                return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// A constant hash keeps approximately equal areas in the same bucket, because a
        /// field-based hash could differ for values that Equals accepts.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies the six doubles, which are all of the state, so the copy is
        /// independent of the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
