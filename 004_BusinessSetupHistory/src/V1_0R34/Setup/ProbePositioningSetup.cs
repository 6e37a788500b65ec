/*
 * Places one probe by connector, giving its scan and index offsets, skew angle and whether it
 * receives. Equals compares the connector and the receiver flag exactly and the three doubles
 * within the tolerance 1e-14. MechanicalSetup sorts its lists of these setups by the same two
 * exact keys.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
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

            // The connector is checked first, so probes on different connectors are rejected
            // before any floating-point comparison runs.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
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
