/*
 * Defines a plate by its material, thickness, length, width, counterbores and weld, compared by
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// Class to define the setup of a Plate.
    /// </summary>
    public class PlateSetup : System.IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>Thickness of the plate in mm.</summary>
        public double Thickness;

        /// <summary>Length of the plate in mm.</summary>
        public double Length;

        /// <summary>Width of the plate in mm.</summary> 
        public double Width;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// Weld is null until set, and Equals treats two null welds as equal.
        /// </summary>
        public WeldSetup Weld;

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

            // Counterbores are compared in list order, so the same counterbores listed in a
            // different order make the plates unequal.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The count is the only exactly compared value hashed here, so plates with three
            // counterbores all hash to 3 whatever their dimensions.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
