/*
 * Places a probe on a connector by scan offset, index offset and skew angle, with a flag saying
 * whether it receives. Two placements are compared field by field.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The connector identifier and the receiver flag must match exactly. The three doubles
            // are matched by AreApproximatelyEqual with an explicit tolerance of 1e-14.
            return ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                   && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            // An argument of another type becomes null through the as cast, and the typed Equals
            // turns that null into false.
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
