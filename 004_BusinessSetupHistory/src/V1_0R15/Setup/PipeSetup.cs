/*
 * Describes a pipe specimen: its material, radii, length, angular opening, scan orientation,
 * optional weld and counterbores. Equality checks the material and weld through their own Equals,
 * the dimensions within 1E-14, the orientation exactly, and the counterbores in list order.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public Enums.ScanOrientation ScanOrientation;
        /// <summary>
        /// Left null unless assigned. The static object.Equals call treats two null welds as equal
        /// and a single null weld as a mismatch.
        /// </summary>
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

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

            // Counterbores compare pairwise in order, so the same counterbores listed differently
            // are unequal. SequenceEqual throws on a null list.
            return Equals(this.Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1E-14) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1E-14) &&
                   ScanOrientation == other.ScanOrientation &&
                   Equals(this.Weld, other.Weld) &&
                   this.Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the orientation and the counterbore count, which equal pipes always
            // share.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
