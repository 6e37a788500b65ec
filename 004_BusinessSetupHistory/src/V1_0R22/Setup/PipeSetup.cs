/*
 * Describes a pipe specimen by material, radii, length, angular opening, scan orientation,
 * optional weld and counterbores, and compares two pipes by value.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material and Weld use static object.Equals, so two nulls match and a single null
            // does not. Counterbores are compared in list order, and both lists must be non-null
            // because SequenceEqual throws ArgumentNullException on null.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14)
                   && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14)
                   && ScanOrientation == other.ScanOrientation
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Mixes the scan orientation with the counterbore count, and both must match for
            // Equals to hold; a null list counts as 0.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
