/*
 * Places one probe by connector, scan and index offsets, skew angle and receiver flag. Equality
 * matches the connector and the flag exactly and the three doubles within 1e-14. MechanicalSetup
 * sorts probes by connector and flag and then compares them pairwise with this Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        /// <summary>
        /// This is the second sort key after ConnectorIdentifier when MechanicalSetup orders
        /// probes; false sorts before true.
        /// </summary>
        public bool IsReceiver;

        public bool Equals(ProbePositioningSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ConnectorIdentifier == other.ConnectorIdentifier
                   && ScanOffset.AreApproximatelyEqual(other.ScanOffset, 0.00000000000001)
                   && IndexOffset.AreApproximatelyEqual(other.IndexOffset, 0.00000000000001)
                   && SkewAngle.AreApproximatelyEqual(other.SkewAngle, 0.00000000000001)
                   && IsReceiver == other.IsReceiver;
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
