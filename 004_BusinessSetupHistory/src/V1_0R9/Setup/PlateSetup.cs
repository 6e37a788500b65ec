/*
 * Describes a plate specimen by its material, thickness, length, width, counterbores and an
 * optional weld, and compares two plates by value. Doubles are compared within
 * BusinessSetup.DoublePrecision, and counterbores in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return object.Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                   object.Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the only hash input, because equal plates must hold the
            // same number of counterbores. A null list hashes as 0, like an empty one.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
