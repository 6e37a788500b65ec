/*
 * Holds the scan start, end and resolution of the data area, compares them within
 * BusinessSetup.DoublePrecision, and can copy itself.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Every field is compared approximately, so a constant is the only hash that equal
            // objects are sure to share.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // All fields are doubles, so the shallow MemberwiseClone already gives an independent
            // copy.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
