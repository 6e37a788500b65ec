/*
 * Describes a plate specimen by thickness, length, width, material, optional weld and
 * counterbores, comparing dimensions within 1E-14, Material and Weld through static object.Equals,
 * and counterbores in list order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

    public class PlateSetup : IEquatable<PlateSetup>
    {
        public double Thickness;
        public double Length;
        public double Width;
        /// <summary>
        /// Starts as an empty MaterialSetup, so a new plate compares its material by value rather
        /// than against null.
        /// </summary>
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
            return Equals(Material, other.Material) &&
                   Thickness.AreApproximatelyEqual(other.Thickness, 1E-14) &&
                   Length.AreApproximatelyEqual(other.Length, 1E-14) &&
                   Width.AreApproximatelyEqual(other.Width, 1E-14) &&
                   Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Only the counterbore count is hashed, 0 when the list is null, so plates with equal
            // counts share a hash whatever their dimensions.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
