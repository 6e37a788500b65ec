using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// Plate specimen geometry with its material, an optional weld and its counterbores.
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public bool Equals(PlateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Follows the same rules as PipeSetup. Material and Weld are compared null-aware, and
            // thickness, length and width match within DoublePrecision. Counterbores are compared
            // in list order.
            return Equals(Material, other.Material) && Thickness.AreApproximatelyEqual(other.Thickness, BusinessSetup.DoublePrecision) && Length.AreApproximatelyEqual(other.Length, BusinessSetup.DoublePrecision) && Width.AreApproximatelyEqual(other.Width, BusinessSetup.DoublePrecision) && Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }

        /// <summary>
        /// Gets the material setup
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets the thickness
        /// </summary>
        public double Thickness;

        /// <summary>
        /// Gets the length
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets the width
        /// </summary>
        public double Width;

        /// <summary>
        /// Gets the weld setup
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// Gets the counterbore setups
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
    }
}
