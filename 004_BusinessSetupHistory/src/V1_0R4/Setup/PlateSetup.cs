/*
 * Describes a plate specimen by its material, size, optional weld and counterbores, and compares
 * plates with a tolerance on the dimensions.
 */
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    public class PlateSetup : System.IEquatable<PlateSetup>
    {
        /// <summary>
        /// Gets or sets the material setup.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets or sets the counterbore setup.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// Plate thickness.
        /// </summary>
        public double Thickness;

        /// <summary>
        /// Plate length.
        /// </summary>
        public double Length;

        /// <summary>
        /// Plate width.
        /// </summary>
        public double Width;

        public WeldSetup Weld;

        public bool Equals(PlateSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The static object.Equals treats two null materials or welds as equal and otherwise
            // defers to the object's own Equals. Counterbores must match item by item in the same
            // order, unlike the sorted lists of MechanicalSetup.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other) { return Equals(other as PlateSetup); }
        /// <summary>
        /// Equal plates have the same number of counterbores because SequenceEqual needs equal
        /// lengths, so the count keeps their hashes equal. Two plates with two counterbores each
        /// both hash to 2.
        /// </summary>
        public override int GetHashCode() { return Counterbores == null ? 0 : Counterbores.Count; }
    }
}
