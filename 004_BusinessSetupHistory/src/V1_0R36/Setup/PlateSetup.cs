/*
 * Describes a plate part by material, thickness, length, width, optional weld and ordered
 * counterbores, and compares two plates by value.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class PlateSetup : System.IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PlateSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Counterbores must match pairwise in list order; the same counterbores listed
            // differently make the plates unequal.
            return Equals(Material, other.Material) &&
                      Comparison.AreApproximatelyEqual(Thickness, other.Thickness) &&
                      Comparison.AreApproximatelyEqual(Length, other.Length) &&
                      Comparison.AreApproximatelyEqual(Width, other.Width) &&
                      Equals(Weld, other.Weld) &&
                      Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the whole hash, since lists of equal plates always have the
            // same length.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
