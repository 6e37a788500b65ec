/*
 * Describes a pipe part: material, radii, length, angular opening, scan orientation, optional weld
 * and counterbores. Equals compares these by value. Nested setups go through the static
 * object.Equals, so a missing weld matches only another missing weld. Counterbores must be equal
 * in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class PipeSetup : System.IEquatable<PipeSetup>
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Material starts as a new MaterialSetup, so it is null only if reassigned; the static
            // Equals still handles that case.
            return Equals(Material, other.Material) &&
                      Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius) &&
                      Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius) &&
                      Comparison.AreApproximatelyEqual(Length, other.Length) &&
                      Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening) &&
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
            // Only exact-compared data feeds the hash, so pipes that differ by nearly equal
            // dimensions still share it.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
