using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Equality covers the material, the dimensions within the shared tolerance, the orientation,
    /// the weld and the counterbores.
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        /// <summary>
        /// Gets the specific material setup of this specimen
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets or sets the inner radius in meters
        /// </summary>
        public double InnerRadius;

        /// <summary>
        /// Gets or sets the outer radius in meters
        /// </summary>
        public double OuterRadius;

        /// <summary>
        /// Gets or sets the length in meters
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets or sets the angular opening in degree
        /// </summary>
        public double AngularOpening;

        /// <summary>
        /// Gets or sets the scan orientation
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Gets the information of the counterbores
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// Gets the information of the weld
        /// </summary>
        public WeldSetup Weld;

        /// <inheritdoc />
        public bool Equals(PipeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Weld uses static Equals, so two pipes without a weld match. Counterbores are
            // compared position by position, so the same counterbores in another order compare
            // unequal.
            return Equals(Material, other.Material) &&
                Math.Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision) &&
                ScanOrientation == other.ScanOrientation &&
                Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        // This override exists only to keep FxCop happy
        public override int GetHashCode()
        {
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
