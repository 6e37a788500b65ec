/*
 * Holds a plate specimen's material, thickness, length and width, an optional weld and its
 * counterbores, with value equality over all of them. The doubles match within 1e-14, Material and
 * Weld go through their own Equals, and Counterbores must hold equal items in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup
{
    public class PlateSetup : System.IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;
        public double Length;
        public double Width;

        /// <summary>
        /// Weld starts null, while Material and Counterbores start set. Equals treats two null
        /// welds as equal.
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

            const double TOLERANCE = 1e-14;
            // Counterbores must be non-null on both sides, because SequenceEqual throws
            // ArgumentNullException on a null sequence.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, TOLERANCE)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, TOLERANCE)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, TOLERANCE)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other) 
        {
            return Equals(other as PlateSetup);
        }

        /// <summary>
        /// Equal plates have counterbore lists of the same length, so hashing Count keeps equal
        /// objects on one hash code. A plate with 3 counterbores hashes to 3.
        /// </summary>
        public override int GetHashCode() { return Counterbores == null ? 0 : Counterbores.Count; }
    }
}
