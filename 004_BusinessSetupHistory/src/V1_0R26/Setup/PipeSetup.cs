using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage pipe properties
	/// </summary>
	public class PipeSetup : IEquatable<PipeSetup>
	{
		/// <summary>
		/// Gets or sets the inner radius.
		/// </summary>
		/// <value>
		/// The inner radius.
		/// </value>
		public double InnerRadius;

		/// <summary>
		/// Gets or sets the outer radius.
		/// </summary>
		/// <value>
		/// The outer radius.
		/// </value>
		public double OuterRadius;

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>
		/// The length.
		/// </value>
		public double Length;

		/// <summary>
		/// Gets or sets the angular opening.
		/// </summary>
		/// <value>
		/// The angular opening.
		/// </value>
		public double AngularOpening;

		/// <summary>
		/// Gets or sets the scan orientation.
		/// </summary>
		/// <value>
		/// The scan orientation.
		/// </value>
		public ScanOrientation ScanOrientation;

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
		public bool Equals(PipeSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// The two-argument Equals is the static object.Equals: two null materials or welds
			// match, one null does not, and otherwise the value's own Equals decides. Weld has no
			// initializer, so a pipe without a weld holds null here. Counterbores are compared in
			// stored order, unlike the sorted encoder and probe lists, so reordering them counts
			// as a change. Both lists must be non-null.
			return Equals(Material, other.Material) &&
			       Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
			       Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
			       Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
			       Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
			       ScanOrientation == other.ScanOrientation &&
			       Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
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
			return Equals(other as PipeSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
		}
	}
}
