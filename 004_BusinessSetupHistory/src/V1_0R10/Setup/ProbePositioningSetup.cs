/*
 * Records where a probe sits relative to a connector: scan and index offsets, skew angle, and
 * whether it acts as a receiver. Equals compares the connector identifier and the flag exactly,
 * and the three doubles with tolerance argument 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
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
            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            // The as cast turns any argument that is not a ProbePositioningSetup into null, which
            // the typed overload then rejects.
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
