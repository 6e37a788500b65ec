/*
 * Describes the scan and index extent and resolution of the acquired data area, the axis names and
 * reference positions, and two flags that control where the index origin sits. Equality requires
 * identical axis names, compared ordinally with null matching only null, and compares every double
 * within DoublePrecision. Clone makes a shallow field copy, which is complete here because each
 * field is a value type or a string.
 */
using System;
using BaseUtil.Net.Math;
using static BusinessSetupHistory.V1_0R49.Setup.BusinessSetup;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        #region Class members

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

        #region Comparison

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The name checks run first as cheap early exits before the numeric comparisons.
            if (!string.Equals(this.PrimaryAxisName, other.PrimaryAxisName))
            {
                return false;
            }

            if (!string.Equals(this.SecondaryAxisName, other.SecondaryAxisName))
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(this.ScanStart, other.ScanStart, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.ScanEnd, other.ScanEnd, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.ScanResolution, other.ScanResolution, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.IndexStart, other.IndexStart, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.IndexEnd, other.IndexEnd, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.IndexResolution, other.IndexResolution, DoublePrecision) &&
                   this.IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero &&
                   this.IsFirstBeamToZeroIndexOffsetActive == other.IsFirstBeamToZeroIndexOffsetActive &&
                   Comparison.AreApproximatelyEqual(this.PrimaryAxisReference, other.PrimaryAxisReference, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.SecondaryAxisReference, other.SecondaryAxisReference, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Constant hash, so hashed lookups rely entirely on Equals.
            return 0;
        }

        #endregion

        #region Overrides & Methods

        public DataAreaSetup Clone()
        {
            // MemberwiseClone returns an object of the same runtime type, so the cast succeeds and
            // yields an independent copy of every field.
            return MemberwiseClone() as DataAreaSetup;
        }

        #endregion
    }
}
