/*
 * Holds the scan start, end and resolution of the data area, with approximate value equality and a
 * memberwise copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;

        public double ScanEnd;

        public double ScanResolution;

        #region Equality and hashing

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            return
                Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// Constant because Equals is approximate, and values that differ only slightly must still
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion

        #region Cloning

        /// <summary>
        /// MemberwiseClone copies the three doubles, so the copy shares no state with the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }

        #endregion
    }
}
