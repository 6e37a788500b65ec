/*
 * Describes a pipe specimen: material, inner and outer radii, length, angular opening, scan
 * orientation, an optional weld and a list of counterbores. Equals compares material and weld
 * through object.Equals, so two nulls match, the four dimensions within 1e-14 and the counterbores
 * in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create Pipe setup element
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        #region Fields (Serialized)
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public Enums.ScanOrientation ScanOrientation;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        #endregion

        #region IEquatable implementation
        public bool Equals(PipeSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Counterbores is dereferenced on this instance, so it must be non-null; listing the
            // same counterbores in another order makes the pipes unequal.
            return
                object.Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
                ScanOrientation.Equals(other.ScanOrientation) &&
                object.Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        /// <summary>
        /// Hashes only ScanOrientation and the counterbore count, both equal for equal pipes. For
        /// an orientation hashing to 1 and two counterbores: 1*397 = 397, and 397 XOR 2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
        #endregion
    }
}
