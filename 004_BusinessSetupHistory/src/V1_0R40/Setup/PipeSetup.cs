/*
 * Describes a pipe specimen: material, inner and outer radius, length, angular opening, scan
 * orientation, counterbores and an optional weld. Equals compares the dimensions within the
 * AreApproximatelyEqual default tolerance. Material and weld are compared through object.Equals,
 * and counterbores in list order.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BusinessSetupHistory.V1_0R40.Setup.Enums;
    using BaseUtil.Net.Math;

    public class PipeSetup : IEquatable<PipeSetup>
    {
        #region Members

        public MaterialSetup Material = new MaterialSetup();

        public double InnerRadius;

        public double OuterRadius;

        public double Length;

        public double AngularOpening;

        public ScanOrientation ScanOrientation;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// May be null; object.Equals treats two nulls as equal and null against a weld as
        /// different.
        /// </summary>
        public WeldSetup Weld;
        #endregion Members

        #region IEquatable
        public bool Equals(PipeSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // object.Equals handles a null Material or Weld on either side before any typed Equals
            // runs. Counterbores are not sorted, so the same counterbores in a different order
            // make the pipes differ.
            return object.Equals(this.Material, other.Material) &&
              this.InnerRadius.AreApproximatelyEqual(other.InnerRadius) &&
              this.OuterRadius.AreApproximatelyEqual(other.OuterRadius) &&
              this.Length.AreApproximatelyEqual(other.Length) &&
              this.AngularOpening.AreApproximatelyEqual(other.AngularOpening) &&
              this.ScanOrientation == other.ScanOrientation &&
              object.Equals(this.Weld, other.Weld) &&
              this.Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as PipeSetup);
        }

        /// <summary>
        /// The hash comes from ScanOrientation and the counterbore count, which equal pipes share.
        /// </summary>
        public override int GetHashCode()
        {
            // Example: with two counterbores the hash is (ScanOrientation hash × 397) ^ 2,
            // wrapping on overflow inside unchecked.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
        #endregion IEquatable
    }
}
