using System;
 using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Defines a probe positioning configuration. 
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Connector identifier
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Scan Offset
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Index Offset
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Skew angle
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Receiver
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Indicates whether the current <see cref="ProbePositioningSetup"/> is equal to another <see cref="ProbePositioningSetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="ProbePositioningSetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="ProbePositioningSetup"/> is equal to another <see cref="ProbePositioningSetup"/>.</returns>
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

            // ConnectorIdentifier and IsReceiver must match exactly. The three measurements may
            // differ by up to the 1e-14 tolerance passed to Comparison.AreApproximatelyEqual, so
            // values that differ only by rounding noise still compare equal.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>True if the specified object is equal to the current object.</returns>
        public override bool Equals(object other)
        {
            // A null argument, or one that is not a ProbePositioningSetup, becomes null through
            // the as cast and compares unequal.
            return this.Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
