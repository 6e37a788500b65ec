/*
 * Describes a plate specimen by its material, thickness, length, width, counterbores and an
 * optional weld. Two plates are compared with the same rules as pipes: doubles within 1e-14,
 * nested objects through their own Equals, and counterbores in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class PlateSetup: IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        /// <summary>
        /// Left null unless assigned, and Equals accepts null only when the other plate's weld is
        /// null too.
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

            if (!Equals(Material, other.Material))
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14))
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14))
            {
                return false;
            }

            if (!Equals(Weld, other.Weld))
            {
                return false;
            }

            // Order-sensitive, so the same counterbores listed differently make the plates
            // unequal.
            if (!Counterbores.SequenceEqual(other.Counterbores))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Only the counterbore count is hashed. SequenceEqual in Equals requires equal counts,
            // so equal plates share a hash code.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
