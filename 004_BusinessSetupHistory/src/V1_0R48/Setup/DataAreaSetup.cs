/*
 * Holds the scan and index extents and resolutions of a data area, two axis names, two origin
 * offsets and two flags, with field-by-field value equality and a copy method. Equals checks the
 * axis names first, then compares every double through Comparison.AreApproximatelyEqual with 1e-14
 * and compares the flags exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;

        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        public bool IsIndexStartReferencedToZero;
        public bool IsFirstBeamToZeroIndexOffsetActive;

        public double PrimaryOriginRelativeToAsset;
        public double SecondaryOriginRelativeToAsset;

        public string PrimaryAxisName;
        public string SecondaryAxisName;

        #region Public methods

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static string.Equals is ordinal and handles nulls: two null names match, but a
            // null name and a non-null name do not.
            if (!string.Equals(PrimaryAxisName, other.PrimaryAxisName))
            {
                return false;
            }

            if (!string.Equals(SecondaryAxisName, other.SecondaryAxisName))
            {
                return false;
            }

            return (Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14) &&
                    Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14) &&
                    Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14) &&
                    Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14) &&
                    Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14) &&
                    Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14) &&
                    IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero &&
                    IsFirstBeamToZeroIndexOffsetActive == other.IsFirstBeamToZeroIndexOffsetActive &&
                    Comparison.AreApproximatelyEqual(PrimaryOriginRelativeToAsset, other.PrimaryOriginRelativeToAsset, 1e-14) &&
                    Comparison.AreApproximatelyEqual(SecondaryOriginRelativeToAsset, other.SecondaryOriginRelativeToAsset, 1e-14));
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// The hash is constant, so instances that Equals accepts within tolerance always hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies the fields one to one. Every field is a value type or an
        /// immutable string, so the copy shares nothing mutable with the source.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }

        #endregion
    }
}
