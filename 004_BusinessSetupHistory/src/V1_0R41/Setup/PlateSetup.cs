/*
 * Describes a plate specimen by material, thickness, length, width, weld and counterbores. Nested
 * parts are matched through their own Equals, and the dimensions are matched approximately.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Material, other.Material) &&
                   Thickness.AreApproximatelyEqual(other.Thickness) &&
                   Length.AreApproximatelyEqual(other.Length) &&
                   Width.AreApproximatelyEqual(other.Width) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The count is used because equal plates always hold the same number of counterbores.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
