/*
 * Describes a pipe specimen: material, inner and outer radius, length, angular opening, scan
 * orientation, counterbores and an optional weld. Equality compares these by value. The hash uses
 * only the orientation and the counterbore count, which equal pipes always share.
 */
using BaseUtil.Net.Math;
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double InnerRadius;

        public double OuterRadius;

        public double Length;

        public double AngularOpening;

        public ScanOrientation ScanOrientation;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// May be null; two null welds count as equal, and a single null counts as a difference.
        /// </summary>
        public WeldSetup Weld;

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

            // Counterbores are compared pairwise in list order, unlike the sorted comparison in
            // MechanicalSetup.
            return Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision) &&
                ScanOrientation == other.ScanOrientation &&
                Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Example: an orientation whose hash is 1, with two counterbores, gives (1 * 397) ^ 2
            // = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
