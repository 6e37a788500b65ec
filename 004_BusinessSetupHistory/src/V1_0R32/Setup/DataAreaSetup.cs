/*
 * Describes the scan and index extents and resolutions of the data area, compares them field by
 * field within DoublePrecision, and offers a shallow copy through Clone.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup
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
            // There is no reference shortcut here, so comparing an instance with itself still runs
            // all six comparisons.
            if (other == null) return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with the tolerance-based Equals: areas that compare
            // equal always get the same hash.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies all six doubles, and with no reference fields the copy is
            // independent of this instance.
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
