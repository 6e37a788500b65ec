using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// All three values compare within the shared tolerance.
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        /// <summary>
        /// Gets or sets the data start position in meters
        /// </summary>
        public double ScanStart;

        /// <summary>
        /// Gets or sets the data end position in meters
        /// </summary>
        public double ScanEnd;

        /// <summary>
        /// Gets or sets the data resolution in meters
        /// </summary>
        public double ScanResolution;

        /// <inheritdoc />
        public bool Equals(DataAreaSetup other)
        {
            // No reference shortcut here. An instance is compared field by field even against
            // itself.
            if (other == null)
                return false;

            return Math.Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Performs a shallow copy of this instance
        /// </summary>
        public DataAreaSetup Clone()
        {
            // Every field is a double, so the shallow copy shares no state with the original.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
