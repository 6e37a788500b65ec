/*
 * Places one probe, identified by its connector and whether it receives, with scan and index
 * offsets and a skew angle. Two placements are compared field by field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Connector and receiver flag must match exactly, and the two offsets and the skew
            // angle must match within 1e-14. MechanicalSetup sorts on these two exact fields
            // before applying this comparison.
            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
