/*
 * Places one probe by connector, scan and index offsets and skew angle, with a receiver flag, and
 * compares two placements field by field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Connector and receiver flag must match exactly, and the offsets and skew angle
            // approximately. MechanicalSetup sorts on exactly those two exact fields before it
            // compares lists of these.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle) &&
                   IsReceiver == other.IsReceiver;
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
