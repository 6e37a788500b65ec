/*
 * Describes a pipe specimen: its material, radii, length, angular opening, scan orientation, an
 * optional weld and a list of counterbores. Equality combines tolerant checks on the dimensions
 * with exact checks on the orientation and delegates to the nested setups' own equality. The hash
 * uses only the orientation and the counterbore count, which always match when two pipes are
 * equal.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class PipeSetup : IEquatable<PipeSetup>
	{
		public MaterialSetup Material = new MaterialSetup();

		public double InnerRadius;

		public double OuterRadius;

		public double Length;

		public double AngularOpening;

		public Enums.ScanOrientation ScanOrientation;

		public WeldSetup Weld;

		public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

		[SuppressMessage("ReSharper", "ArrangeMethodOrOperatorBody")]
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

            // The two-argument Equals here is the static object.Equals, so two null welds or
            // materials match and a single null does not. Counterbores are compared in list order,
            // so the same counterbores in a different order are not equal.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1E-14)
                   && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1E-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14)
                   && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1E-14)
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
            // For example, an orientation that hashes to 1 with 2 counterbores gives (1 * 397) ^ 2
            // = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
