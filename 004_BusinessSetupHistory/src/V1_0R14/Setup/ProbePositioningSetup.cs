/*
 * Places one probe by connector, scan and index offsets, skew angle and receiver flag. The offsets
 * and angle are compared within BusinessSetup.DoublePrecision. MechanicalSetup sorts these by
 * ConnectorIdentifier and IsReceiver before calling Equals on each pair.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class ProbePositioningSetup:System.IEquatable<ProbePositioningSetup>
    {
        #region Fields

        /// <summary>
        /// Together with IsReceiver, this is the sort key MechanicalSetup uses before pairing
        /// probes. List order matters only between probes that share both values.
        /// </summary>
        public uint ConnectorIdentifier;

        public double ScanOffset;

        public double IndexOffset;

        public double SkewAngle;

        public bool IsReceiver;

        #endregion

        #region IEquatable Implement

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

            return ConnectorIdentifier == other.ConnectorIdentifier && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, BusinessSetup.DoublePrecision) && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision)
                   && IsReceiver == other.IsReceiver;
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion
    }
}
