/*
 * Places a probe relative to a connector by scan offset, index offset and skew angle, with a
 * receiver flag, and compares two placements by value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        #region Descriptors
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        public bool IsReceiver;
        #endregion

        #region Public methods
        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The connector identifier and the receiver flag must match exactly; the offsets and
            // the skew angle use a tolerance argument of 1e-14.
            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            // The as-cast turns a null or differently typed argument into null, which the typed
            // Equals rejects.
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
