/*
 * Describes a plate specimen by material, thickness, length, width, optional weld and
 * counterbores. The comparison rules match the pipe setup: doubles within 1e-14, nested parts
 * through object.Equals and counterbores in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        /// <summary>
        /// Compared element by element in order, so the same counterbores in another order make two
        /// plates unequal.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PlateSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Material, other.Material)
                   && Thickness.AreApproximatelyEqual(other.Thickness, 0.00000000000001)
                   && Length.AreApproximatelyEqual(other.Length, 0.00000000000001)
                   && Width.AreApproximatelyEqual(other.Width, 0.00000000000001)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Equal plates always have equal counterbore counts, so the count is a consistent
            // hash; two plates with three counterbores each both hash to 3.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
