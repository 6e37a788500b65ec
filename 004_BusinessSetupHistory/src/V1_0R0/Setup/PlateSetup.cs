/*
 * Describes a flat plate specimen with material, thickness, length, width, optional weld and
 * counterbores; Weld starts null while Material and Counterbores start as new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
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

            // Counterbores must hold matching entries in the same order.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness)
                   && Comparison.AreApproximatelyEqual(Length, other.Length)
                   && Comparison.AreApproximatelyEqual(Width, other.Width)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other) => Equals(other as PlateSetup);

        /// <summary>
        /// The count can serve as hash because SequenceEqual in Equals only succeeds on lists of
        /// equal length, while the tolerance-compared doubles are left out.
        /// </summary>
        public override int GetHashCode() => Counterbores == null ? 0 : Counterbores.Count;
    }
}
