using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Represents a plate information
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        /// <summary>
        /// Gets or sets the material of that part
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Plate thickness
        /// </summary>
        public Double Thickness;

        /// <summary>
        /// Length of the plate
        /// </summary>
        public Double Length;

        /// <summary>
        /// Width of the plate
        /// </summary>
        public Double Width;

        /// <summary>
        /// Gets or sets the weld.
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// List of counterbores
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        #region IEquatable
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(PlateSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Material and Weld go through static object.Equals, so an unset Weld on both plates
            // still matches. The doubles are compared with a tolerance of 1e-14. Counterbores must
            // be in the same order on both sides, and either list being null throws. Evaluation
            // stops at the first field that differs.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other) => Equals(other as PlateSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
        #endregion
    }
}
