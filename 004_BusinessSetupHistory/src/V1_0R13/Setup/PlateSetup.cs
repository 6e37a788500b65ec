/*
 * Holds a plate specimen's material, thickness, length, width, counterbores and optional weld,
 * with value equality built like the pipe's. Doubles are compared with a tolerance of 1e-14,
 * Material and Weld through object.Equals, and counterbores in list order.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Plate setup history
    /// </summary>
    [Serializable]
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        /// <summary>
        /// Unlike Material, Weld starts as null, and two plates that both have a null weld compare
        /// equal.
        /// </summary>
        public WeldSetup Weld;

        /// <inheritdoc/>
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

            return
                Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Equal plates have equal counterbore counts because SequenceEqual needs matching
            // lengths, so the count alone keeps the hash consistent with Equals. A null list
            // hashes to 0.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
