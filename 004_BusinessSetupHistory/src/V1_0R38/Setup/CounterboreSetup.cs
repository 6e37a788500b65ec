using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Counterbore step geometry. Equality needs the same Type and all three slope values within
    /// DoublePrecision.
    /// </summary>
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;

        /// <summary>
        /// The offset along the scan of the initial tapering.
        /// </summary>
        /// <remarks>Axial or radial oriented.</remarks>
        public double SlopeOffset;

        /// <summary>
        /// The width of the step.
        /// </summary>
        /// /// <remarks>Axial or radial oriented.</remarks>
        public double SlopeWidth;

        /// <summary>
        /// The height (and orientation) of the step.
        /// </summary>
        /// /// <remarks>Axial or radial oriented.</remarks>
        public double SlopeHeight;

        #region IEquatable

        /// <summary>
        /// The slope values are compared with no regard to orientation. A step that differs only in
        /// the sign of SlopeHeight is still unequal unless the values match within tolerance.
        /// </summary>
        public bool Equals(CounterboreSetup other)
        {
            // Check for null reference
            if (other is null) return false;

            //Check for same reference
            if (ReferenceEquals(this, other)) return true;

            // Check for relative equality
            return this.Type == other.Type &&
                   Comparison.AreApproximatelyEqual(this.SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as CounterboreSetup);

        public override int GetHashCode() => Type.GetHashCode();
        #endregion
    }
}
