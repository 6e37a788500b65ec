/*
 * Holds a connector identifier, two offsets, a skew angle and a receiver flag, and compares two
 * instances with the identifier and flag matched exactly and the three doubles passed to
 * Comparison.AreApproximatelyEqual with a 1E-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        public bool IsReceiver;

        #region IEquatable implementation
        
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

            return 
                ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1E-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1E-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1E-14)
                && IsReceiver == other.IsReceiver;
        }
        
        public override bool Equals(object other)
        {
            // The `as` cast turns null or a foreign type into null, which the typed Equals rejects
            // at its first check.
            return Equals(other as ProbePositioningSetup);
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
