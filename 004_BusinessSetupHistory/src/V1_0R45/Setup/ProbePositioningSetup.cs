using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Describes the positionning of a probe on a wedge
    /// (also applicable to a conformable probe, except in the case of a robot, of course)
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Connector port in probe
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Distance between the system axis and the middle of the probe (along the scanning axis)
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Distance between the system axis and the first element of probe (along the indexing axis)
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// The skew angle of the probe is the angle between the normal of the probe and the front side of the wedge
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// It is used to distinguish a transmitter-receiver probe from a receiver only probe.
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Two probe placements match when the connector and the receiver flag are identical and
        /// the scan offset, index offset and skew angle agree through
        /// Comparison.AreApproximatelyEqual with 1e-14 passed as the tolerance.
        /// </summary>
        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
            {
                return false;
            }
            // The same instance matches without comparing any field.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return this.ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle, 1e-14)
                   && this.IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// Any argument that is not a ProbePositioningSetup, including null, becomes null through
        /// "as" and so compares unequal.
        /// </summary>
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
