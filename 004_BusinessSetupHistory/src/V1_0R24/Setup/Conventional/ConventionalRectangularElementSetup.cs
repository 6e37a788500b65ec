/*
 * Holds a rectangular element's length and width with value equality. The object overload routes
 * through the typed one.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.Conventional
{
	/// <summary>
	/// Rectangular element size. Length and width are each compared within tolerance.
	/// </summary>
	public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
	{
		public double Length;
		public double Width;

		public bool Equals(ConventionalRectangularElementSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// No tolerance argument is passed, so each test uses whatever tolerance
			// Comparison.AreApproximatelyEqual applies when none is given. Width is skipped once
			// Length differs.
			return Comparison.AreApproximatelyEqual(Length, other.Length)
			       && Comparison.AreApproximatelyEqual(Width, other.Width);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalRectangularElementSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
