/*
 * Places one probe connector by scan and index offsets and a skew angle, and flags whether it is a
 * receiver. Equality requires the same connector and flag, with the offsets and angle matching
 * through Comparison.AreApproximatelyEqual at 1e-14.
 */
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    [Serializable]
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        /// <summary>
        /// Together with ConnectorIdentifier, this is the sort key the mechanical setup uses before
        /// comparing probe lists, so entries are matched by connector and by this flag.
        /// </summary>
        public bool IsReceiver;

        /// <inheritdoc/>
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
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                IsReceiver == other.IsReceiver;
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
