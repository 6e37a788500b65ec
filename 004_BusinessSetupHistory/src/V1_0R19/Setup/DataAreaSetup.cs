/*
 * Describes a data area by start, end and resolution on the scan and index axes. Equals compares
 * all six values under BusinessSetup.DoublePrecision, and Clone gives a separate copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;


        /// <summary>
        /// No reference shortcut is taken, so comparing an instance with itself still walks all six
        /// values.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);
        }

		public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash agrees with any equality rule, tolerant comparisons included, and
            // puts every instance in one hash bucket.
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies the six doubles, so the clone shares no state with the
            // source.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
