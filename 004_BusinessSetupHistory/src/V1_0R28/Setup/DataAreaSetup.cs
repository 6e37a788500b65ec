/*
 * Holds the start, end and resolution of the scan and index axes of the data area. Equality covers
 * all six values within DoublePrecision, and Clone makes a shallow copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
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

            return
                Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as DataAreaSetup);

        /// <summary>
        /// A constant hash keeps approximately equal areas on the same hash, because every field is
        /// compared with a tolerance.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// MemberwiseClone gives a full copy here because every field is a double.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
