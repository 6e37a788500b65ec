/*
 * Holds the angle and height of one angular weld section and compares two sections by value,
 * treating them as equal when both numbers agree within BusinessSetup.DoublePrecision as judged by
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

// ReSharper disable CheckNamespace

namespace BusinessSetupHistory.V1_0R5.Setup
{
	public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
	{
		public double Angle;
		public double Height;

		public bool Equals(AngularWeldSectionSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
		}

		public override bool Equals(object other)
		{
			return Equals(other as AngularWeldSectionSetup);
		}

		public override int GetHashCode()
		{
			// Equality is tolerance-based, so no value-derived hash stays consistent with it.
			return 0;
		}
	}
}
