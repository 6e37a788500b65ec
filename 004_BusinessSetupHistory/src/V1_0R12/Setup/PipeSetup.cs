/*
 * Defines a pipe by its radii, length, angular opening, scan orientation, material, counterbores
 * and weld, and compares all of them by value.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// Class to define the setup of a Pipe.
    /// </summary>
    public class PipeSetup : System.IEquatable<PipeSetup>
    {
        /// <summary> The inner radius of the pipe. </summary>
        public double InnerRadius;

        /// <summary>The outer radius of the pipe.</summary>
        public double OuterRadius;

        /// <summary>The Length of the pipe.</summary>
        public double Length;

        /// <summary>Angle opening in degrees of the pipe.</summary>
        public double AngularOpening;

        public MaterialSetup Material = new MaterialSetup();

        public Enums.ScanOrientation ScanOrientation;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// Weld starts null, unlike Material and Counterbores.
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

            // Material and Weld go through static object.Equals, so two null welds match.
            // Counterbores must match pairwise in the same order, and SequenceEqual throws if
            // either list is null.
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
            return this.Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Only exactly compared parts are hashed. If ScanOrientation hashes to 1 and there are
            // 2 counterbores, the result is 397 ^ 2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
