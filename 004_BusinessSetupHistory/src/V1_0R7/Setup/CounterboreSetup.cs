using System;
using BusinessSetupHistory.V1_0R7.Setup.Enums;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Requires the same type, plus slope offset, width and height within the shared tolerance.
    /// PipeSetup and PlateSetup compare their counterbore lists through this method.
    /// </summary>
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        /// <summary>
        /// Gets or sets the counterbore type
        /// </summary>
        public CounterboreType Type;

        /// <summary>
        /// Gets or sets the slope offset in meters
        /// </summary>
        public double SlopeOffset;

        /// <summary>
        /// Gets or sets the slope width in meters 
        /// </summary>
        public double SlopeWidth;

        /// <summary>
        /// Gets or sets the slope height in meters
        /// </summary>
        public double SlopeHeight;

        /// <inheritdoc />
        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type &&
                Math.Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
