/*
 * Places one probe by connector, scan and index offsets, skew angle and a receiver flag. Equality
 * matches the connector and flag exactly and the three geometric values within 1E-14.
 * MechanicalSetup sorts by the connector and flag before it compares these items.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
	{
		public UInt32 ConnectorIdentifier;
		public double ScanOffset;
		public double IndexOffset;
		public double SkewAngle;
		public bool IsReceiver;

        /// <summary>
        /// This is the element comparison that the sequence check in MechanicalSetup uses for each
        /// pair of positions after sorting.
        /// </summary>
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

            return (ConnectorIdentifier == other.ConnectorIdentifier)
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1E-14)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1E-14)
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1E-14)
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
