/*
 * Describes a bar-shaped specimen by material, radius and length and by scan orientation, and
 * compares two bars by value: the material through its own Equals, radius and length within
 * BusinessSetup.DoublePrecision, and the orientation exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;

// ReSharper disable CheckNamespace

namespace BusinessSetupHistory.V1_0R5.Setup
{
	public class BarSetup : IEquatable<BarSetup>
	{
		public MaterialSetup Material = new MaterialSetup();
		public double Radius;
		public double Length;
		public ScanOrientation ScanOrientation;

		public bool Equals(BarSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The static Equals lets two null materials match.
			return Equals(Material, other.Material) &&
			       Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
			       ScanOrientation == other.ScanOrientation;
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
