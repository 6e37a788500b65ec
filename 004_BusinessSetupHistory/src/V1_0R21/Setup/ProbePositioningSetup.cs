/*
 * Places one probe by connector, scan and index offsets, skew angle and receiver role. The
 * connector and role are compared exactly, the doubles within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        /// <summary>
        /// Paired with ConnectorIdentifier, this is the sort key MechanicalSetup uses to line up
        /// probe lists.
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
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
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
