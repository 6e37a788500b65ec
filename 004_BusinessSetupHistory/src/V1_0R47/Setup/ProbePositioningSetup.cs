/*
 * Holds the probe's scan offset, index offset and skew angle. Two placements are equal when all
 * three values agree within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;

        #region IEquatable

        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14);
        }
        public override bool Equals(object other) { return Equals(other as ProbePositioningSetup); }
        /// <summary>
        /// Values that are equal within a tolerance can still differ bitwise, so a constant hash
        /// keeps equal instances in the same bucket.
        /// </summary>
        public override int GetHashCode() { return 0; }

        #endregion
    }
}
