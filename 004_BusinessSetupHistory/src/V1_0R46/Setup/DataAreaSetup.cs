/*
 * Start, end and resolution of the scan and index axes of the data area, plus a flag saying
 * whether the index start is referenced to zero. These are compared by value and can be copied
 * with Clone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;
        public bool IsIndexStartReferencedToZero;

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // All six doubles must match within BusinessSetup.DoublePrecision, and the flag must
            // match exactly.
            return
                Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision) &&
                IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero;
        }

        public override bool Equals(object other)
        {
            var p = other as DataAreaSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared flag feeds the hash, so equal areas always hash equal. As
            // a result there are at most two distinct hash values.
            return IsIndexStartReferencedToZero.GetHashCode();
        }

        /// <summary>
        /// Create a shallow copy of this object
        /// </summary>
        public DataAreaSetup Clone()
        {
            // Every field is a double or a bool, so the memberwise copy shares no object with the
            // original.
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
