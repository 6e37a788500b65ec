/*
 * Places a probe on a connector by scan and index offsets and a skew angle, and marks whether it
 * receives. MechanicalSetup sorts lists of these and compares them pairwise with this Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The connector and the receiver flag are compared exactly, and the three doubles
            // within 1e-14.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                   IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other) => Equals(other as ProbePositioningSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
