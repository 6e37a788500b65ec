/*
 * Holds a pipe specimen's material, radii, length, angular opening, scan orientation, counterbores
 * and optional weld, and defines value equality over them. Doubles are compared with
 * Comparison.AreApproximatelyEqual at 1e-14. Material and Weld go through object.Equals, which
 * treats two nulls as equal and otherwise calls their own Equals, and counterbores are compared in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Pipe setup history
    /// </summary>
    [Serializable]
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;

        /// <inheritdoc/>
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

            return
                Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
                ScanOrientation == other.ScanOrientation &&
                Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Only the counterbore count and scan orientation are hashed, and equal pipes share
            // both because SequenceEqual requires equal lengths. For example, two counterbores and
            // an orientation that hashes to 1 give 794 ^ 1 = 795. A null list counts as 0.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }
}
