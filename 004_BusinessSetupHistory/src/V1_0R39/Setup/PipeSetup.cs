using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Represents pipe information
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        /// <summary>
        /// Gets or sets the material of that part
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Pipe inner radius
        /// </summary>
        public Double InnerRadius;

        /// <summary>
        /// Pipe outer radius
        /// </summary>
        public Double OuterRadius;

        /// <summary>
        /// Length of the pipe
        /// </summary>
        public Double Length;

        /// <summary>
        /// Angular opening of the pipe
        /// </summary>
        public Double AngularOpening;

        /// <summary>
        /// Gets or sets the scan orientation.
        /// </summary>
        public Enums.ScanOrientation ScanOrientation;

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
        public bool Equals(PipeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Material and Weld go through static object.Equals: two nulls are equal, one null is
            // unequal, and otherwise the overrides decide. Geometry is compared with a tolerance
            // of 1e-14. Counterbores are compared in list order, unlike probe positions, and
            // SequenceEqual throws if either list is null. The && chain stops at the first
            // mismatch.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
                   ScanOrientation == other.ScanOrientation &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other) => Equals(other as PipeSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
        #endregion
    }
}
