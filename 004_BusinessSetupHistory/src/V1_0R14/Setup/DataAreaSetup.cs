/*
 * Holds the scan start, end and resolution of the data area and compares them field by field
 * within BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class DataAreaSetup:IEquatable<DataAreaSetup>
    {
        #region Fields

        public double ScanStart;

        public double ScanEnd;

        public double ScanResolution;
        #endregion

        #region IEquatable Implement

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }
        #endregion

        #region Object Overrides
        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            // A constant keeps the hash consistent with the tolerance-based Equals, since any two
            // instances hash alike.
            return 0;
        }

        #endregion

        public DataAreaSetup Clone()
        {
            // Every field is a double, so the shallow MemberwiseClone already gives an independent
            // copy.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
