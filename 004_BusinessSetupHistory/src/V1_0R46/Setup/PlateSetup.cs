/*
 * Describes a plate specimen by thickness, length, width, material, optional weld and
 * counterbores. Material and weld are compared through their own Equals, the dimensions within
 * 1e-14, and the counterbores in order.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;

    public class PlateSetup : IEquatable<PlateSetup>
    {
        public double Thickness;
        public double Length;
        public double Width;
        public MaterialSetup Material = new MaterialSetup();
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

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

            // Material and Weld go through the static object.Equals, so nulls on both sides match.
            // Counterbores are compared pairwise in order and must not be null on either side.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) && Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the only hashed value, and sequence-equal lists always have
            // equal counts.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
