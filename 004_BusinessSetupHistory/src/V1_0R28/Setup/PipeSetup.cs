/*
 * Describes a pipe specimen by its material, radii, length, angular opening, scan orientation,
 * weld and counterbores, with value equality and a matching hash code. Doubles compare through
 * Comparison.AreApproximatelyEqual at 1e-14, while the hash uses only data that Equals checks
 * exactly.
 */
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class PipeSetup : System.IEquatable<PipeSetup>
    {
        /// <summary>
        /// Starts as a new instance, so Equals compares two materials instead of two nulls.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        public double InnerRadius;

        public double OuterRadius;

        public double Length;

        public double AngularOpening;

        public Enums.ScanOrientation ScanOrientation;

        public WeldSetup Weld;

        public System.Collections.Generic.List<CounterboreSetup> Counterbores = new System.Collections.Generic.List<CounterboreSetup>();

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

            // Weld goes through static object.Equals, so two null welds match. Counterbores uses
            // Enumerable.SequenceEqual, so order matters and each pair is compared through
            // CounterboreSetup's equality. A null Counterbores list on either side makes it throw
            // ArgumentNullException.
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
            // as turns a foreign type into null, which the typed Equals answers with false.
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // SequenceEqual only accepts lists of equal length, so equal pipes share this hash.
            // With two counterbores the result is (scan-orientation hash * 397) ^ 2.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
