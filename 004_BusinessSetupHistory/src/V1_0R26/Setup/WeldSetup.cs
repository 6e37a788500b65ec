using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage weld properties
	/// </summary>
	public class WeldSetup : IEquatable<WeldSetup>
	{
		/// <summary>
		/// Gets or sets the type of the weld.
		/// </summary>
		/// <value>
		/// The type of the weld.
		/// </value>
		public WeldType WeldType;

		/// <summary>
		/// Gets or sets the weld symmetry.
		/// </summary>
		/// <value>
		/// The weld symmetry.
		/// </value>
		public WeldSymmetry WeldSymmetry;

		/// <summary>
		/// Gets or sets the offset.
		/// </summary>
		/// <value>
		/// The offset.
		/// </value>
		public double Offset;

		/// <summary>
		/// Gets or sets the material.
		/// </summary>
		/// <value>
		/// The material.
		/// </value>
		public MaterialSetup Material = new MaterialSetup();

		/// <summary>
		/// Gets or sets the fill.
		/// </summary>
		/// <value>
		/// The fill.
		/// </value>
		public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

		/// <summary>
		/// Gets or sets the hot pass.
		/// </summary>
		/// <value>
		/// The hot pass.
		/// </value>
		public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

		/// <summary>
		/// Gets or sets the land for cross penetration.
		/// </summary>
		/// <value>
		/// The land for cross penetration.
		/// </value>
		public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

		/// <summary>
		/// Gets or sets the root.
		/// </summary>
		/// <value>
		/// The root.
		/// </value>
		public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

		/// <summary>
		/// Returns true if the objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(WeldSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// Material is checked first. Each nested part goes through static object.Equals, so
			// null matches only null and otherwise the part's own Equals decides. The initializers
			// make every part non-null on a new instance. WeldType and WeldSymmetry must match
			// exactly; Offset uses a 1e-14 tolerance.
			return Equals(Material, other.Material)
			       && WeldType == other.WeldType
			       && WeldSymmetry == other.WeldSymmetry
			       && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)
			       && Equals(Fill, other.Fill)
			       && Equals(HotPass, other.HotPass)
			       && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
			       && Equals(Root, other.Root);
		}

		/// <summary>
		/// Returns true if the objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public override bool Equals(object other)
		{
			return Equals(other as WeldSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Only the exactly compared enums are hashed; the dimensions match within a tolerance.
			return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
		}
	}
}
