/*
 * Describes the data area as scan and index start, end and resolution, with tolerance-based
 * equality over all six values and a copy method.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        #region equality members

        /// <summary>
        /// All six values must lie within DoublePrecision of the other's. There is no reference
        /// shortcut, so comparing an instance with itself still runs every check.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0. This matches the approximate Equals, but it puts all
            // instances into a single hash bucket.
            return 0;
        }

        #endregion

        public DataAreaSetup Clone()
        {
            // MemberwiseClone gives a full copy here because every field is a double.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
