using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage plate properties
	/// </summary>
	public class PlateSetup : IEquatable<PlateSetup>
	{
		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>
		/// The thickness.
		/// </value>
		public double Thickness;

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>
		/// The length.
		/// </value>
		public double Length;

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		public double Width;

		/// <summary>
		/// Gets or sets the material.
		/// </summary>
		/// <value>
		/// The material.
		/// </value>
		public MaterialSetup Material = new MaterialSetup();

		/// <summary>
		/// Gets or sets the weld.
		/// </summary>
		/// <value>
		/// The weld.
		/// </value>
		public WeldSetup Weld;

		/// <summary>
		/// Gets or sets the counterbores.
		/// </summary>
		/// <value>
		/// The counterbores.
		/// </value>
		public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(PlateSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Material is checked first, through static object.Equals, so two nulls match and one
			// null differs. Dimensions use a 1e-14 tolerance. Weld may be null because it has no
			// initializer. Counterbores are compared in stored order, so reordering counts as a
			// change, and both lists must be non-null.
			return Equals(Material, other.Material)
			       && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
			       && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
			       && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
			       && Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return Equals(other as PlateSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return Counterbores == null ? 0 : Counterbores.Count;
		}
	}
}
