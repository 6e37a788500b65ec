/*
 * Holds one element diameter; the typed Equals rejects null, accepts the same instance, then
 * compares the two diameters approximately.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.Conventional
{
	/// <summary>
	/// Round element diameter, compared within 1e-14.
	/// </summary>
	public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
	{
		public double Diameter;

		public bool Equals(ConventionalRoundElementSetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
		}

		/// <summary>
		/// Null or an object of another type fails the pattern and gives false.
		/// </summary>
		public override bool Equals(object other)
		{
			return other is ConventionalRoundElementSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
