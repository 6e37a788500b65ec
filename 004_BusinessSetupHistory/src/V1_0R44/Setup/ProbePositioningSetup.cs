/*
 * Places a probe on one connector by scan and index offsets and skew angle, flagged as receiver or
 * not, comparing the identifier and flag exactly and the doubles within 1E-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public UInt32 ConnectorIdentifier;
        public Double ScanOffset;
        public Double IndexOffset;
        /// <summary>
        /// Starts at 90 rather than 0, so a fresh instance differs from one whose skew was set to
        /// 0.
        /// </summary>
        public Double SkewAngle = 90;
        public Boolean IsReceiver;

        public Boolean Equals(ProbePositioningSetup other)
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
                   ScanOffset.AreApproximatelyEqual(other.ScanOffset, 1E-14) &&
                   IndexOffset.AreApproximatelyEqual(other.IndexOffset, 1E-14) &&
                   SkewAngle.AreApproximatelyEqual(other.SkewAngle, 1E-14) && IsReceiver == other.IsReceiver;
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
