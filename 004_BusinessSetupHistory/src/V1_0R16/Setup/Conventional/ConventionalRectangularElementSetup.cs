/*
 * Holds a rectangular element's length and width and compares two instances by both values through
 * Comparison.AreApproximatelyEqual, after a null check and a reference check.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.Conventional
{
	/// <summary>
	/// Rectangular element size, compared within 1e-14.
	/// </summary>
	public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
	{
		public double Length;
		public double Width;

		public bool Equals(ConventionalRectangularElementSetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
			       Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
		}

		/// <summary>
		/// The type pattern gives false for null or any other type before the typed Equals runs.
		/// </summary>
		public override bool Equals(object other)
		{
			return other is ConventionalRectangularElementSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
