/*
 * Places one probe by connector, scan and index offsets and skew angle, with a flag for the
 * receiver role. Equality checks the connector and the flag exactly and the two offsets and the
 * angle within 1e-14. The hash is the reference-based one inherited from object.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        public bool IsReceiver;

        public bool Equals(ProbePositioningSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The two exactly compared fields here, ConnectorIdentifier and IsReceiver, are the
            // keys MechanicalSetup sorts by before pairing entries.
            return ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                   && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            // A null argument, or one that is not a ProbePositioningSetup, becomes null under the
            // as cast and compares unequal.
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
