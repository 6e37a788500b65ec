/*
 * Describes a pipe by its material, radii, length, angular opening, scan orientation, counterbores
 * and optional weld, and compares two pipes by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class PipeSetup : IEquatable<PipeSetup>
	{
		public MaterialSetup        Material            = new();
		public double               InnerRadius;
		public double               OuterRadius;
		public double               Length;
		public double               AngularOpening;
		public Enums.ScanOrientation ScanOrientation;
		public List<CounterboreSetup> Counterbores      = new();
		public WeldSetup              Weld;

		public bool Equals(PipeSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The static Equals lets two null materials or welds match and a single null fail;
			// otherwise it calls the instance's Equals. Counterbores are compared in list order.
			return Equals(Material, other.Material)
			       && MathHelper.Comparison.AreApproximatelyEqual(InnerRadius,     other.InnerRadius, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(OuterRadius,     other.OuterRadius, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(Length,          other.Length, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(AngularOpening,       other.AngularOpening, 1e-14)
			       && ScanOrientation == other.ScanOrientation
			       && Equals(Weld, other.Weld)
			       && Counterbores.SequenceEqual(other.Counterbores);
		}

		public override bool Equals(object other) => Equals(other as PipeSetup);

		/// <summary>
		/// The hash uses only the orientation and the counterbore count, and equal pipes share
		/// both. For example, an orientation hashing to 1 with two counterbores gives 397 ^ 2 =
		/// 399.
		/// </summary>
		public override int GetHashCode() => unchecked((ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count));
	}
}
