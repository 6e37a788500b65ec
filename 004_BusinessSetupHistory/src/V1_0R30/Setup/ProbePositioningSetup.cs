/*
 * Places a probe relative to a connector through scan and index offsets, a skew angle and a
 * receiver flag, and compares two placements field by field. The connector identifier and the
 * receiver flag must match exactly, and the three doubles must match within 1e-14.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup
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

            const double TOLERANCE = 1e-14;
            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, TOLERANCE)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, TOLERANCE)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, TOLERANCE)
                && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            // The as cast turns null, or an object of another type, into null, which the typed
            // Equals rejects on its first check.
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
