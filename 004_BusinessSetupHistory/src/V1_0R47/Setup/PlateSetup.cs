/*
 * Describes a plate specimen by material, thickness, length, width, an optional weld and a list of
 * counterbores, and decides value equality between two plates. Nested setups are compared through
 * their own Equals, and the three dimensions must agree within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        #region IEquatable

        /// <summary>
        /// Material and Weld go through static object.Equals, so two nulls match and one null
        /// fails. Counterbores must match in count, in order and element by element.
        /// </summary>
        public bool Equals(PlateSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Equals(Weld, other.Weld)
                && Counterbores.SequenceEqual(other.Counterbores);

        }
        public override bool Equals(object other) { return Equals(other as PlateSetup); }
        /// <summary>
        /// Equal plates have sequence-equal counterbore lists and therefore equal counts, so the
        /// count is a hash that agrees with Equals.
        /// </summary>
        public override int GetHashCode() { return Counterbores == null ? 0 : Counterbores.Count; }
        #endregion
    }
}
