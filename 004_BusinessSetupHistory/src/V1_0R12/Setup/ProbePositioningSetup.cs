using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class ProbePositioningSetup : System.IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// MechanicalSetup sorts probe lists by ConnectorIdentifier and then IsReceiver before
        /// comparing, so both must match exactly.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary> Offset on the scan axis in mm calculated from the machine's origin. </summary>
        public double ScanOffset;
        /// <summary>Offset on the index axis in mm calculated from the machine's origin.</summary>
        public double IndexOffset;

        /// <summary> Skew angle in degrees relative to the scan axis.</summary>
        public double SkewAngle;

        /// <summary> True if probe is a receiver </summary>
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

            // The two offsets and the skew angle must each agree within 1e-14.
            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
