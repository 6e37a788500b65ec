/*
 * Holds the scan start, end and resolution of the data area, compares them within
 * BusinessSetup.DoublePrecision, and can copy itself.
 */
using System;

namespace BusinessSetupHistory.V1_0R3.Setup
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

            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) && 
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with the approximate equality, but every instance
            // lands in the same bucket.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // All the fields are doubles, so this shallow copy is fully independent of the
            // original.
            return (DataAreaSetup)MemberwiseClone();
        }
    }
}
