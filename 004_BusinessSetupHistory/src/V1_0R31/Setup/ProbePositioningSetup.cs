using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Placement of one probe on a connector. MechanicalSetup sorts these entries by
    /// ConnectorIdentifier, then IsReceiver, before comparing them.
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Connector identifier where the probe is plugged
        /// </summary>
        public uint ConnectorIdentifier;
        /// <summary>
        /// Offset from the axis of scanning (given separatly in mechanical settings) in mm.
        /// </summary>
        public double ScanOffset;
        /// <summary>
        /// Offset from the index axis (given separatly in mechanical settings) in mm.
        /// </summary>
        public double IndexOffset;
        /// <summary>
        /// Skew angle of the probe in degrees
        /// </summary>
        public double SkewAngle;
        /// <summary>
        /// Specifies if the probe is a receiver or not
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Compares probe positioning
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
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

            // Connector and receiver flag must match exactly. The offsets and skew angle pass when
            // they lie within the tolerance of AreApproximatelyEqual.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ScanOffset.AreApproximatelyEqual(other.ScanOffset) &&
                   IndexOffset.AreApproximatelyEqual(other.IndexOffset) &&
                   SkewAngle.AreApproximatelyEqual(other.SkewAngle) &&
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
