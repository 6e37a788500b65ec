/*
 * Describes a pipe specimen: its radii, length, angular opening, scan orientation, material,
 * optional weld and counterbores. Equals compares material and weld through their own Equals, the
 * four dimensions within 1e-14, the orientation exactly, and the counterbores in list order.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

    public class PipeSetup : IEquatable<PipeSetup>
    {
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public MaterialSetup Material = new MaterialSetup();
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

            // The static object.Equals handles nulls: two null Weld values match, one null does
            // not, and otherwise WeldSetup.Equals runs. Counterbores must be non-null on both
            // sides, or SequenceEqual throws.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
                   ScanOrientation == other.ScanOrientation && Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the orientation and the counterbore count, both fixed by Equals.
            // Example: orientation value 1 and two counterbores give (1*397)^2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
