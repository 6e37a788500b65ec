/*
 * Describes a bar specimen by radius, length, material and scan orientation, and compares two bars
 * by all four, the doubles at tolerance BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup
{
	public class BarSetup : IEquatable<BarSetup>
	{
		public double Radius;
		public double Length;
		public MaterialSetup Material = new MaterialSetup();
		public Enums.ScanOrientation ScanOrientation;

		public bool Equals(BarSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// The static object.Equals treats two null materials as equal and one null as unequal
			// before calling the material's own Equals.
			return Equals(Material, other.Material)
                       && Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision)
                       && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                       && ScanOrientation == other.ScanOrientation;
		}

		public override bool Equals(object other)
		{
			return Equals(other as BarSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
