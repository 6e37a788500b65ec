/*
 * Describes a plate specimen by material, thickness, length, width, an optional weld and a list of
 * counterbores, and compares all of them as values.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        /// <summary>
        /// There is no initializer, so Weld starts null; two null welds compare equal through
        /// static object.Equals.
        /// </summary>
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

            // Counterbores must match in count and in order, element by element through
            // CounterboreSetup.Equals.
            return Equals(this.Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14) &&
                   Equals(this.Weld, other.Weld) &&
                   this.Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Equal plates have equal counterbore counts, so hashing the count stays consistent
            // with Equals; three counterbores hash to 3.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
