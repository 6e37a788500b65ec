/*
 * Holds the scan and index extents and resolutions of a data area, plus one flag, and compares two
 * areas field by field. The six doubles are matched through Comparison.AreApproximatelyEqual with
 * tolerance 1e-14, and the flag is matched exactly. GetHashCode uses only the flag, so instances
 * that compare equal always hash alike. Clone returns a shallow copy.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;
        public bool IsIndexStartReferencedToZero;

        public bool Equals(DataAreaSetup other)
        {
            // A null argument is unequal. There is no reference shortcut, so comparing an instance
            // with itself still runs every field check.
            if (ReferenceEquals(null, other)) return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14)
                   && IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero;
        }

        public override bool Equals(object other)
        {
            // The as cast turns any argument that is not a DataAreaSetup into null, which the
            // typed Equals reports as unequal.
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            return IsIndexStartReferencedToZero.GetHashCode();
        }

        public DataAreaSetup Clone() // Maybe a little overkill, but leaving it anyway.
        {
            // Every field is a value type, so the memberwise copy shares no state with the
            // original.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
