/*
 * Describes one counterbore by its type and its slope offset, width and height. Two counterbores
 * are equal when they have the same type and slope values within 1e-14. The hash uses only Type,
 * which equal counterbores always share.
 */
using System;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class CounterboreSetup : IEquatable<CounterboreSetup>
	{
		public Enums.CounterboreType Type;
		public double                SlopeOffset;
		public double                SlopeWidth;
		public double                SlopeHeight;

		public bool Equals(CounterboreSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Type        == other.Type
			       && MathHelper.Comparison.AreApproximatelyEqual(SlopeOffset,      other.SlopeOffset, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(SlopeWidth,       other.SlopeWidth, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(SlopeHeight,      other.SlopeHeight, 1e-14);
		}

		public override bool Equals(object other) => Equals(other as CounterboreSetup);

		public override int GetHashCode() => Type.GetHashCode();
	}
}
