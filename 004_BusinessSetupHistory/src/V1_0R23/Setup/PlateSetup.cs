/*
 * Describes a plate specimen by material, thickness, length, width, an optional weld and a list of
 * counterbores, with value equality over all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        /// <summary>
        /// Compared in list order through CounterboreSetup.Equals; SequenceEqual throws if either
        /// list is null.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PlateSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other) => Equals(other as PlateSetup);

        /// <summary>
        /// The hash is the counterbore count alone, for example 2 for any plate with two
        /// counterbores; equal plates have lists of the same length, so they share a hash.
        /// </summary>
        public override int GetHashCode() => Counterbores == null ? 0 : Counterbores.Count;
    }
}
