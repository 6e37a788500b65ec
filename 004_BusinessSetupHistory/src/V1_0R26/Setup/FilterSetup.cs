using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage filter properties
	/// </summary>
	public class FilterSetup : IEquatable<FilterSetup>
	{
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public FilterType Type;

		/// <summary>
		/// Gets or sets the lower cutoff frequency.
		/// </summary>
		/// <value>
		/// The lower cutoff frequency.
		/// </value>
		public double LowerCutoffFrequency;

		/// <summary>
		/// Gets or sets the upper cutoff frequency.
		/// </summary>
		/// <value>
		/// The upper cutoff frequency.
		/// </value>
		public double UpperCutoffFrequency;

		/// <summary>
		/// Gets or sets the center frequency of filtering
		/// </summary>
		public double CenterFreq;

		/// <summary>
		/// Gets a value indicating whether this instance has customization of tofd signal.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has tofd customization; otherwise, <c>false</c>.
		/// </value>
		public bool HasTofdCustomization;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(FilterSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Type and HasTofdCustomization must match exactly. The three frequencies use the
			// tolerance Comparison.AreApproximatelyEqual applies when none is passed, not the
			// 1e-14 used for geometry elsewhere. A change to that default therefore changes which
			// filter edits are detected.
			return Type == other.Type
			       && Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency)
			       && Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency)
			       && Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)
			       && HasTofdCustomization.Equals(other.HasTofdCustomization);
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
			// as turns null or a non-FilterSetup argument into null, which compares unequal.
			return Equals(other as FilterSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
