/*
 * Holds the start, end, resolution and position of a data-area scan and compares all four within
 * BusinessSetup.DoublePrecision, so values that differ only by rounding still count as equal.
 * Clone makes a shallow copy, which is fully independent because every field is a double.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double ScanPosition;

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanPosition, other.ScanPosition, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// The constant hash keeps any two instances that Equals accepts on the same value despite
        /// the tolerance, so hashed collections compare every entry with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
