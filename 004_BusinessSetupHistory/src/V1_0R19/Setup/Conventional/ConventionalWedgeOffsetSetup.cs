/*
 * Holds the three offsets of a conventional wedge and compares Primary, then Secondary, then
 * Tertiary, stopping at the first mismatch. ConventionalWedgeSetup uses this comparison for its
 * Offset field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.Conventional
{

	/// <summary>
	/// Conventional wedge offsets, compared with an explicit 1e-14 tolerance.
	/// </summary>
	public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		/// <summary>
		/// Null yields false and the same instance yields true before any offset is read; all three
		/// must match for a true result.
		/// </summary>
		public bool Equals(ConventionalWedgeOffsetSetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
			       Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
			       Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
		}

		public override bool Equals(object other)
		{
			// Null or a different type fails the pattern and returns false.
			return other is ConventionalWedgeOffsetSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
