/*
 * Describes a plate specimen by its material, thickness, length, width, optional weld and
 * counterbores. Two plates are compared with a 1e-14 tolerance on the dimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;

        public double Length;

        public double Width;

        /// <summary>
        /// Starts null. Two plates without a weld are equal on this field.
        /// </summary>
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

            // The material and weld are compared through their own Equals, with nulls handled by
            // object.Equals. Counterbores must match one by one, in the same order.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the counterbore count, because every other field is compared with a
            // tolerance or through a nested object. For example, all plates with three
            // counterbores hash to 3.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
