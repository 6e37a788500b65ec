/*
 * Places one probe connector, as sender or receiver, by scan offset, index offset and skew angle;
 * the connector and receiver flag must match exactly and the three doubles within tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Together with IsReceiver this forms the sort key MechanicalSetup uses before comparing
        /// lists of these.
        /// </summary>
        public uint ConnectorIdentifier;
        public Double ScanOffset;
        public Double IndexOffset;
        public Double SkewAngle;
        public bool IsReceiver;

        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle)
                   && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other) => Equals(other as ProbePositioningSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
