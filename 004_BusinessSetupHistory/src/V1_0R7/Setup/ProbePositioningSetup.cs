namespace BusinessSetupHistory.V1_0R7.Setup
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a round probe's positioning in a probe column
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Unique int to identify the phased array connector or the conventional connector associated to the positioning
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Offset along the scan axis of the probe's casing
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Offset along the index axis of the probe's casing
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Angle of the probe around the scan beam axis
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Dual probe is receiver if true, flase if transmitter
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(ProbePositioningSetup other)
        {
            // Null is rejected first, then the same reference short-circuits to true, then the
            // field values decide.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The connector identifier and the receiver flag must match exactly. The three offsets
            // and the skew angle only need to lie within 1e-14 of each other, as judged by
            // Comparison.AreApproximatelyEqual.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                   IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object other)
        {
            // The cast turns any argument that is not a ProbePositioningSetup into null, and the
            // typed overload returns false for it.
            return Equals(other as ProbePositioningSetup);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
