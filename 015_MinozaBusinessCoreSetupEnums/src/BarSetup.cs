using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;
using System;

namespace Minoza.BusinessCore.Setup
{
	/// <summary>
	/// This class allows to represent a Bar setup
	/// </summary>
	public class BarSetup : IEquatable<BarSetup>
	{
		/// <summary>
		/// Material
		/// </summary>
		public MaterialSetup Material = new MaterialSetup();

		/// <summary>
		/// Radius of the bar
		/// </summary>
		public double Radius;

		/// <summary>
		/// Length of the bar
		/// </summary>
		public double Length;

		/// <summary>
		/// Scan orientation of the Bar
		/// </summary>
		public ScanOrientation ScanOrientation;

		/// <summary>
		/// Material is compared with object.Equals, so two null materials count as equal, one null
		/// gives false, and otherwise MaterialSetup's own Equals decides. Radius and Length use a
		/// 1e-14 tolerance, and ScanOrientation must match exactly.
		/// </summary>
		public bool Equals(BarSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return  object.Equals(Material, other.Material) &&
				Comparison.AreApproximatelyEqual(Radius, other.Radius, 1e-14) &&
				Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
				ScanOrientation == other.ScanOrientation;
		}

		/// <summary>
		/// Any argument that is not a BarSetup becomes null through "as", and so gives false.
		/// </summary>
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
