/*
 * Defines a scan and index area by start, end and resolution on each axis, plus a flag on how the
 * index start is referenced, with tolerant value equality and a copy method.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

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
        /// There is no same-reference shortcut, so comparing an instance with itself still runs
        /// every field check, which passes.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }
            return ScanStart.AreApproximatelyEqual(other.ScanStart, 1E-14) &&
                   ScanEnd.AreApproximatelyEqual(other.ScanEnd, 1E-14) &&
                   ScanResolution.AreApproximatelyEqual(other.ScanResolution, 1E-14) &&
                   IndexStart.AreApproximatelyEqual(other.IndexStart, 1E-14) &&
                   IndexEnd.AreApproximatelyEqual(other.IndexEnd, 1E-14) &&
                   IndexResolution.AreApproximatelyEqual(other.IndexResolution, 1E-14) &&
                   IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Only the flag is hashed, so all instances produce at most two distinct hash values.
            return IsIndexStartReferencedToZero.GetHashCode();
        }

        public DataAreaSetup Clone()
        {
            // Every field is a double or a bool, so the shallow copy shares no mutable state with
            // the source.
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
