using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Angle in degrees and height in meters both use the same shared tolerance, even though their
    /// units differ.
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        /// <summary>
        /// Gets or sets the angle in degrees
        /// </summary>
        public double Angle;

        /// <summary>
        /// Gets or sets the height in meters
        /// </summary>
        public double Height;

        /// <inheritdoc />
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Math.Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as AngularWeldSectionSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // This override exists only to keep FxCop happy
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
    }
}
