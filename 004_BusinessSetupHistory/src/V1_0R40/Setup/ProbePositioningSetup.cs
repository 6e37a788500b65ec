/*
 * Holds where one probe sits: its connector, scan and index offsets, skew angle, and whether it is
 * a receiver. Two such records compare by value. Equals(object) passes into the typed Equals,
 * which matches the connector and receiver flag exactly and the three doubles within a tolerance.
 */
using System;


namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public UInt32 ConnectorIdentifier;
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

            // The offsets and the angle are each compared with AreApproximatelyEqual at a
            // tolerance of 1e-14 instead of ==, while the connector and the receiver flag must
            // match exactly.
            return (ConnectorIdentifier == other.ConnectorIdentifier
                    && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                    && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                    && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                    && IsReceiver == other.IsReceiver);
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
