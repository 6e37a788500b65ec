/*
 * Describes the scan and index extent and resolution of an acquisition area, with its axis
 * references and names. Two areas compare by value, and an area can be copied.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        #region Internal Variables

        /// <summary>
        /// Start, end and resolution are plain doubles with no enforced ordering, and nothing here
        /// checks that ScanStart is below ScanEnd.
        /// </summary>
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;
        public bool IsIndexStartReferencedToZero;
        public bool IsFirstBeamToZeroIndexOffsetActive;
        public double PrimaryAxisReference;
        public double SecondaryAxisReference;
        public string PrimaryAxisName;
        public string SecondaryAxisName;

        #endregion

        #region IEquatable<DataAreaSetup> methods

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Reference equals
            if (ReferenceEquals(this, other)) return true;

            // The names are checked first, ordinally and case-sensitively, so differing names
            // return before any double is compared. Two null names match.
            if (!string.Equals(PrimaryAxisName, other.PrimaryAxisName)) return false;
            if (!string.Equals(SecondaryAxisName, other.SecondaryAxisName)) return false;

            // Each double uses the two-argument approximate overload, and the two flags must match
            // exactly.
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart) &&
                   Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd) &&
                   Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution) &&
                   Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart) &&
                   Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd) &&
                   Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution) &&
                   IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero &&
                   IsFirstBeamToZeroIndexOffsetActive == other.IsFirstBeamToZeroIndexOffsetActive &&
                   Comparison.AreApproximatelyEqual(PrimaryAxisReference, other.PrimaryAxisReference) &&
                   Comparison.AreApproximatelyEqual(SecondaryAxisReference, other.SecondaryAxisReference);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal areas on equal hashes, since approximate equality cannot
            // be bucketed by field values.
            return 0;
        }
        #endregion

        #region Public Methods

        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies every field. All of them are value types or immutable
            // strings, so changing the copy never alters the source.
            return (DataAreaSetup)MemberwiseClone();
        }
        #endregion
    }
}
