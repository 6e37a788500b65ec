using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Same comparison rules as PipeSetup, with thickness, length and width as the dimensions.
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        /// <summary>
        /// Gets the specific material setup of this specimen
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets or sets the thickness in meters
        /// </summary>
        public double Thickness;

        /// <summary>
        /// Gets or sets the length in meters
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets or sets the width in meters
        /// </summary>
        public double Width;

        /// <summary>
        /// Gets the information of the weld
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// Gets the information of the counterbores
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <inheritdoc />
        public bool Equals(PlateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Counterbores compare in list order, so [A, B] and [B, A] differ. A null weld on both
            // sides matches.
            return Equals(Material, other.Material) && 
                Math.Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) && 
                Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
