using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: ProbePositioningSetup
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// The probe unique identifier
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// The distance between the first element to Transmitter and the 0 of the indication axis
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// The distance between the first element to Transmitter and the 0 of the indication axis
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// The Angle of the equivalent skew angle for this element
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// True if the probe is a receiver setup, false otherwise
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Offsets and skew angle use the 1e-14 tolerance, while the connector and receiver flag
        /// must match exactly. MechanicalSetup sorts by these two exact keys before comparing, so
        /// changing either changes which entries get paired.
        /// </summary>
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

            return this.ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle, 1e-14) && this.IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// The typed overload returns false for null and for objects of other types.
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
