/*
 * Holds the scan start, end and resolution of the data area. It compares them within
 * BusinessSetup.DoublePrecision and can copy itself with MemberwiseClone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other is null)
            {
                return false;
            }

            // A null argument gives false. Every other argument, including this same instance, is
            // compared through the three tolerance checks.
            return
                Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// Equality is approximate, so a constant is returned to keep equal objects on the same
        /// hash. All instances therefore fall into one hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies the three doubles by value, so the copy can be changed without
        /// affecting the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
