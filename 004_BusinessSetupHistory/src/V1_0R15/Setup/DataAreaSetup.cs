/*
 * Holds scan and index start, end and resolution values, compares them field by field within
 * 1E-14, and can copy itself.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        /// <summary>
        /// There is no reference shortcut here, so comparing an instance with itself still walks
        /// all six tolerance checks.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return
                Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1E-14) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1E-14) &&
                Comparison.AreApproximatelyEqual(ScanResolution,
                    other.ScanResolution, 1E-14) &&
                Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1E-14) &&
                Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1E-14) &&
                Comparison.AreApproximatelyEqual(IndexResolution,
                    other.IndexResolution, 1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// Under tolerance equality, a constant hash keeps equal objects hashing alike, so every
        /// instance lands in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies every field, and since all six are doubles the clone shares
        /// nothing with the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
