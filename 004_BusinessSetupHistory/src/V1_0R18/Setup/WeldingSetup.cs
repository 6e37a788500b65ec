/*
 * Describes a weld with its material, type, symmetry, offset and four section shapes, plus a plain
 * section that holds only a height; both types compare doubles with a 1e-14 tolerance argument.
 * WeldSetup.Equals chains through object.Equals into the material and into each section's own
 * Equals. Pipe and plate setups compare their weld in the same way.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
{
	public class WeldSectionSetup : IEquatable<WeldSectionSetup>
	{
		public double Height;

		public bool Equals(WeldSectionSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
		}

		public override bool Equals(object other)
		{
			return Equals(other as WeldSectionSetup);
		}

		public override int GetHashCode()
		{
			// Equality uses a tolerance on Height, so every instance shares one hash code.
			return 0;
		}
	}

	public class WeldSetup : IEquatable<WeldSetup>
	{
		/// <summary>
		/// All nested parts start non-null. If one is set to null, object.Equals still treats null
		/// on both sides as equal.
		/// </summary>
		public MaterialSetup Material = new MaterialSetup();
		public WeldType WeldType;
		public WeldSymmetry WeldSymmetry;
		public double Offset;
		public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
		public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
		/// <summary>
		/// Unlike the other three sections, this one is a WeldSectionSetup, so only its height is
		/// compared.
		/// </summary>
		public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
		public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

		public bool Equals(WeldSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Equals( Material, other.Material) &&
				WeldType == other.WeldType &&
				WeldSymmetry == other.WeldSymmetry && 
				Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
				Equals(Fill, other.Fill) &&
				Equals(HotPass, other.HotPass) && 
				Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
				Equals(Root, other.Root);
		}

		public override bool Equals(object other)
		{
			return Equals(other as WeldSetup);
		}

		public override int GetHashCode()
		{
			// Only the exactly compared enums are hashed; the dimensions match within a tolerance.
			return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
		}
	}
}
