/*
 * Describes the scan and index range and resolution of a data area. Matching uses approximate
 * equality for the doubles and exact equality for the zero-reference flag.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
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

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ScanStart.AreApproximatelyEqual(other.ScanStart) &&
                   ScanEnd.AreApproximatelyEqual(other.ScanEnd) &&
                   ScanResolution.AreApproximatelyEqual(other.ScanResolution) &&
                   IndexStart.AreApproximatelyEqual(other.IndexStart) &&
                   IndexEnd.AreApproximatelyEqual(other.IndexEnd) &&
                   IndexResolution.AreApproximatelyEqual(other.IndexResolution) &&
                   IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// The flag is the only field that Equals compares exactly, so it is the only one that can
        /// be hashed.
        /// </summary>
        public override int GetHashCode()
        {
            return IsIndexStartReferencedToZero.GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone copies every field, and all fields are value types, so the clone is
        /// independent of the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
