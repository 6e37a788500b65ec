/*
 * Holds the scan start, end and resolution of the recorded data area, compares them within
 * BusinessSetup.DoublePrecision and can copy them.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;

        public double ScanEnd;

        public double ScanResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Every field is a double, so after the null check the result rests only on these
            // three tolerance checks.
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
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies the three doubles, so the copy does not depend on this
            // instance.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
