/*
 * Describes a plate by its material, thickness, length, width, counterbores and optional weld. Two
 * plates are equal when their material and weld are equal through the static Equals, their
 * dimensions agree within 1e-14, and their counterbores match in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class PlateSetup : IEquatable<PlateSetup>
	{
		public MaterialSetup        Material = new();
		public double               Thickness;
		public double               Length;
		public double               Width;
		public List<CounterboreSetup> Counterbores = new();
		public WeldSetup              Weld;

		public bool Equals(PlateSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Equals(Material, other.Material)
			       && MathHelper.Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(Width,  other.Width, 1e-14)
			       && Equals(Weld, other.Weld)
			       && Counterbores.SequenceEqual(other.Counterbores);
		}

		public override bool Equals(object other) => Equals(other as PlateSetup);

		/// <summary>
		/// The hash is just the counterbore count, which equal plates always share. For example,
		/// every plate with three counterbores hashes to 3.
		/// </summary>
		public override int GetHashCode() => Counterbores == null ? 0 : Counterbores.Count;
	}
}
