/*
 * Describes a plate part by its material, dimensions, optional weld and counterbores, and compares
 * two plates by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Part setup for plate
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        /// <summary>
        /// Plate weld
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// Plate material
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;
        public double Length;
        public double Width;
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

            // Material and Weld go through the static object.Equals, so two null welds match and
            // one null weld does not; dimensions match within 1e-14; Counterbores are compared in
            // list order and must be non-null on both sides, since SequenceEqual throws on null.
            return Equals(this.Material, other.Material) && Comparison.AreApproximatelyEqual(this.Thickness, other.Thickness, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14) &&
                Equals(this.Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Equal plates have equal counterbore counts, so this hash agrees with the tolerant
            // Equals; a null list hashes to 0.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
