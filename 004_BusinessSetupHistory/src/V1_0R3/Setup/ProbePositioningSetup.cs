/*
 * Holds a connector identifier, scan and index offsets, a skew angle and a receiver flag, with
 * value equality over those fields. The identifier and receiver flag compare exactly, and the
 * three doubles within a 1e-14 tolerance.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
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
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 0.00000000000001) &&
                IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// The as cast turns null or a foreign type into null, which the typed Equals answers with
        /// false.
        /// </summary>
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
