/*
 * Places one probe on a connector with scan and index offsets, a skew angle and a receiver flag.
 * Two placements are equal when connector and flag match exactly and the three offsets agree
 * within 1E-14. MechanicalSetup sorts by connector and flag before comparing lists of these.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        /// <summary>
        /// This is the sort key after ConnectorIdentifier when probe lists are compared, with false
        /// ordered before true.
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
                   Comparison.AreApproximatelyEqual(ScanOffset, 
                       other.ScanOffset, 1E-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, 
                       other.IndexOffset, 1E-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, 
                       other.SkewAngle, 1E-14) &&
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
