/*
 * Describes a plate specimen (material, thickness, length, width, counterbores and an optional
 * weld), compared by value with the dimensions within BusinessSetup.DoublePrecision.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;

        public double Length;
        public double Width;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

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

            // Material and Weld go through the static object.Equals, so null on both sides
            // matches. The counterbores must be equal pairwise and in the same order.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the only input, since equal plates always have equal
            // counts; all plates with the same count share a hash.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
