/*
 * Describes a pipe specimen by material, radii, length, angular opening, scan orientation,
 * optional weld and counterbores, compared field by field with tolerance on the doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PipeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static object.Equals counts two null Material or Weld values as equal and one null
            // as unequal; Counterbores is compared in list order, unlike the sorted lists of
            // MechanicalSetup.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius)
                   && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius)
                   && Comparison.AreApproximatelyEqual(Length, other.Length)
                   && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening)
                   && ScanOrientation == other.ScanOrientation
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other) => Equals(other as PipeSetup);

        /// <summary>
        /// Uses only values equal instances share: the exactly compared orientation and the count,
        /// which SequenceEqual forces to match.
        /// </summary>
        public override int GetHashCode() => unchecked((ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count));
    }
}
