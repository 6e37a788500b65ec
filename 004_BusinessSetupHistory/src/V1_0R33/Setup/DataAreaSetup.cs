#region

using System;
using BaseUtil.Net.Math;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// Class for Data area setup
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        #region Public Fields

        /// <summary>
        /// Scan area start coordinate in mm
        /// </summary>
        public double ScanStart;

        /// <summary>
        /// Scan area end coordinate in mm
        /// </summary>
        public double ScanEnd;

        /// <summary>
        /// Scan area resolution in mm
        /// </summary>
        public double ScanResolution;

        /// <summary>
        /// Index area start coordinate in mm
        /// </summary>
        public double IndexStart;

        /// <summary>
        /// Index area end coordinate in mm
        /// </summary>
        public double IndexEnd;

        /// <summary>
        ///  Index area resolution in mm
        /// </summary>
        public double IndexResolution;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // All six bounds and resolutions must agree within DoublePrecision. There is no
            // reference shortcut, so even an instance compared with itself goes through every
            // field check.
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
            Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
            Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision) &&
            Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision) &&
            Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision) &&
            Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(Object other)
        {
            // Null or any other type fails the as cast and compares unequal.
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Duplicate this object
        /// </summary>
        public DataAreaSetup Clone()
        {
            // A shallow copy is a full copy here because every field is a double. Adding a
            // reference-typed field would make the clone share it.
            return MemberwiseClone() as DataAreaSetup;
        }
        #endregion
    }
}
