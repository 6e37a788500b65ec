using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage counterbore properties
	/// </summary>
	public class CounterboreSetup : IEquatable<CounterboreSetup>
	{
		/// <summary>
		/// Gets or sets the counterbore type.
		/// </summary>
		/// <value>
		/// The counterbore type.
		/// </value>
		public CounterboreType Type;

		/// <summary>
		/// Gets or sets the slope offset.
		/// </summary>
		/// <value>
		/// The slope offset.
		/// </value>
		public double SlopeOffset;

		/// <summary>
		/// Gets or sets the slope width.
		/// </summary>
		/// <value>
		/// The slope width.
		/// </value>
		public double SlopeWidth;

		/// <summary>
		/// Gets or sets the height of the slope.
		/// </summary>
		/// <value>
		/// The slope height.
		/// </value>
		public double SlopeHeight;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(CounterboreSetup other)
		{
			// PipeSetup and PlateSetup compare their Counterbores lists element by element through
			// this method. A null argument never matches.
			if (other == null) { return false; }
			// The same instance always matches, without reading any field.
			if (ReferenceEquals(this, other)) { return true; }

			// Type must match exactly. The three slope values are compared with a 1e-14 tolerance
			// passed to Comparison.AreApproximatelyEqual.
			return Type == other.Type
			       && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14)
			       && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14)
			       && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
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
			// The as cast turns null or any object that is not a CounterboreSetup into null, which
			// the typed overload rejects.
			return Equals(other as CounterboreSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return Type.GetHashCode();
		}
	}
}
