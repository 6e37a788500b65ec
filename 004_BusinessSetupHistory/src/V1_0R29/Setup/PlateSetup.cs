/*
 * Describes a plate specimen by material, thickness, length, width, optional weld and
 * counterbores. Dimensions are matched within 1e-14 and nested setups are compared through their
 * own Equals.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PlateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // object.Equals(a, b) treats two null Welds as equal and calls WeldSetup.Equals
            // otherwise. Counterbores must match element by element in the same order.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Equal plates have counterbore lists of the same length, so using only the count
            // keeps their hashes equal.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
