/*
 * Places one probe on a connector with a scan offset, an index offset, a skew angle and a receiver
 * flag. Two placements are compared with a 1e-14 tolerance on the three numbers.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Together with IsReceiver, this is the sort key MechanicalSetup uses before it compares
        /// lists of placements.
        /// </summary>
        public uint ConnectorIdentifier;

        public double ScanOffset;

        public double IndexOffset;

        public double SkewAngle;

        /// <summary>
        /// Compared exactly. In MechanicalSetup's sort, false comes before true.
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

            return ConnectorIdentifier == other.ConnectorIdentifier && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) && IsReceiver == other.IsReceiver;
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
