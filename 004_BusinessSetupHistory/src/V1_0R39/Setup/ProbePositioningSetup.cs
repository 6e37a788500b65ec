using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Details about the positioning of a probe.
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Gets or sets the index of the connector to which the value parameters are applied.
        /// </summary>
        public UInt32 ConnectorIdentifier;

        /// <summary>
        /// Gets or sets the distance between the reference emission point of a probe and the origin of the block.
        /// </summary>
        public Double ScanOffset;

        /// <summary>
        /// Gets or sets the distance between the reference emission point of a probe and the index axis of the block.
        /// </summary>
        public Double IndexOffset;

        /// <summary>
        /// Gets or sets the angle between the index axis of the scan and the emission plane of a probe.
        /// </summary>
        public Double SkewAngle;

        /// <summary>
        /// Gets or sets a value indicating whether the element is a receiver or a transmitter.
        /// </summary>
        public bool IsReceiver;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>True if the other object's value is exactly the same as this, false otherwise</returns>
        public bool Equals(ProbePositioningSetup other)
        {
            // A null other is never equal. The same instance is equal without comparing its
            // fields.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Connector and receiver flag are part of equality, and they are also the keys
            // MechanicalSetup sorts by. Two entries with the same keys are therefore equal only if
            // the offsets and skew also agree within 1e-14. The cheap integer check runs first, so
            // most mismatches stop before any double comparison.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>True if the other object's value is exactly the same as this, false otherwise</returns>
        public override bool Equals(object other) => Equals(other as ProbePositioningSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
