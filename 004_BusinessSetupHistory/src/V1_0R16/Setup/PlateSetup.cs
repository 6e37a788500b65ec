/*
 * Describes a plate specimen and decides value equality against another plate. Thickness, length
 * and width must match within 1e-14. Material and Weld go through static object.Equals, and
 * counterbores must match item by item in list order.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public MaterialSetup Material = new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PlateSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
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
            // Only the counterbore count feeds the hash. Equal plates have lists of the same
            // length and so hash alike, while differing plates with 3 counterbores each also share
            // the value 3.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
