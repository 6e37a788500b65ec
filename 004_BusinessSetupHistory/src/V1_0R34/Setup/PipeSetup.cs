/*
 * Describes a pipe specimen: its radii, length, angular opening, scan orientation, material, an
 * optional weld, and counterbores. Equals checks the material first, then the four dimensions
 * within the tolerance 1e-14, the orientation, the weld and the counterbores. GetHashCode uses
 * only the orientation and the counterbore count, both of which match whenever Equals returns
 * true.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BusinessSetupHistory.V1_0R34.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public Enums.ScanOrientation ScanOrientation;
        /// <summary>
        /// The material starts as a new MaterialSetup, but Weld starts as null.
        /// </summary>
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

            // The two-argument Equals is the static object.Equals. It is true when both values are
            // null, false when only one is null, and otherwise calls the instance's overridden
            // Equals. Counterbores are compared in list order, using the default equality of
            // CounterboreSetup.
            return Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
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
            // For example, an orientation with underlying value 1 and two counterbores give 397 ^
            // 2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
