/*
 * Places a probe on a connector with scan and index offsets, a skew angle and an emitter/receiver
 * role. Offsets and angle are matched approximately, while the connector and role are matched
 * exactly.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        /// <summary>
        /// MechanicalSetup sorts its entries by ConnectorIdentifier and then by this flag before
        /// comparing.
        /// </summary>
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
