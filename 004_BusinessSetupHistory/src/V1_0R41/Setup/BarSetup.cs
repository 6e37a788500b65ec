using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup
{
	/// <summary>
	/// Bar setup DTO.
	/// </summary>
	public class BarSetup : IEquatable<BarSetup>
	{
		/// <summary>
		/// Gets or sets the radius
		/// </summary>
		public double Radius;

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		public double Length;

		/// <summary>
		/// Gets or sets the material.
		/// </summary>
		public MaterialSetup Material = new MaterialSetup();

		/// <summary>
		/// Gets or sets the scan orientation.
		/// </summary>
		public ScanOrientation ScanOrientation;


		/// <summary>
		/// The static Equals is used for Material so that a null material on both sides counts as
		/// equal. The numeric fields use the shared tolerance.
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

			return (Equals(Material, other.Material)) &&
			       (Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision)) &&
			       (Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)) &&
			       (ScanOrientation == other.ScanOrientation);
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
