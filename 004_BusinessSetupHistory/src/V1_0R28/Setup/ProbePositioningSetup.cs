/*
 * Holds a connector identifier, scan and index offsets, a skew angle and a receiver flag for
 * positioning a probe, with value equality over all five fields.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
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

            // The identifier and receiver flag match exactly. The three doubles pass through
            // Comparison.AreApproximatelyEqual at tolerance 1e-14.
            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// A null or other-typed argument fails the as cast and yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            ProbePositioningSetup probePositioningSetup = other as ProbePositioningSetup;
            return probePositioningSetup != null && Equals(probePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
