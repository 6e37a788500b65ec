using System;
using Math = BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// The material uses static Equals, so two null materials match. Radius and length compare
    /// within the shared tolerance, and the orientation must match exactly.
    /// </summary>
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        /// Gets the specific material setup of this specimen
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets or sets the radius in meters
        /// </summary>
        public double Radius;

        /// <summary>
        /// Gets or sets the length in meters
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets or sets the scan orientation
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <inheritdoc />
        public bool Equals(BarSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Equals(Material, other.Material) &&
                Math.Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                ScanOrientation == other.ScanOrientation;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Any object that is not a BarSetup, including null, becomes null here and compares
            // unequal.
            return Equals(other as BarSetup);
        }

        // This override exists only to keep FxCop happy
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
