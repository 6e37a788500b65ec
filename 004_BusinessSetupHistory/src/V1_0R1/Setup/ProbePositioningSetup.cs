/*
 * Places a probe relative to a connector by identifier, scan and index offsets, skew angle and a
 * receiver flag, with value equality. The identifier and the flag are compared exactly, and the
 * three doubles within 1e-14 through Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        #region Attributes
        public uint ConnectorIdentifier;

        public double ScanOffset;

        public double IndexOffset;

        public double SkewAngle;

        public bool IsReceiver;

        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (ConnectorIdentifier == other.ConnectorIdentifier) &&
                   (Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)) &&
                   (Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)) &&
                   (Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)) &&
                   (IsReceiver == other.IsReceiver);
        }

        public override bool Equals(object other)
        {
            // The as-cast turns a null argument, or one of another type, into null, which the
            // typed Equals rejects, so no separate type check is needed.
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
