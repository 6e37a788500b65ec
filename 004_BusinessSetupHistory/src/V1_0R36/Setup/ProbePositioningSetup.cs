/*
 * Places one probe by connector, scan and index offset and skew angle, marks it as receiver or
 * not, and compares two positions by value.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class ProbePositioningSetup : System.IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        public bool IsReceiver;
        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Connector and receiver flag must match exactly, and offsets and angle only
            // approximately.
            return ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle)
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
