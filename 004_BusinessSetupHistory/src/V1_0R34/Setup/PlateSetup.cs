/*
 * Describes a plate specimen: its thickness, length, width, material, an optional weld, and
 * counterbores. Equals checks the material, then the three dimensions within the tolerance 1e-14,
 * then the weld and the counterbores in list order. The hash is the counterbore count, which is
 * equal whenever Equals returns true.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BusinessSetupHistory.V1_0R34.Setup
{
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

            // A null Weld on both plates counts as equal; a null Weld on only one makes the plates
            // unequal. Reordering the same counterbores makes the plates unequal.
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
            // For example, a plate with three counterbores hashes to 3, whatever its dimensions
            // are.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
