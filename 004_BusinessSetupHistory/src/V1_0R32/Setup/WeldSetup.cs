using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	/// <summary>
	/// Describes a weld: its material, type, symmetry, offset, four dimensions and four named
	/// section setups. Equality checks the enums exactly, checks the dimensions within 1E-14, and
	/// delegates the material and sections to their own equality.
	/// </summary>
	public class WeldSetup : IEquatable<WeldSetup>
	{
		public MaterialSetup Material = new MaterialSetup();
		public Enums.WeldType WeldType;
		public Enums.WeldSymmetry WeldSymmetry;
		public double Offset;
		public double HazWidth;
		public double CapWidth;
		public double CapHeight;

		/// <summary>
		/// The field initializers create a default instance for every section and for the material,
		/// so a new weld never starts with a null part.
		/// </summary>
		public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
		public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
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

            // The static object.Equals lets a null part match only a null. Otherwise it calls the
            // part's own Equals override.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType
                   && WeldSymmetry == other.WeldSymmetry
                   && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1E-14)
                   && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1E-14)
                   && Comparison.AreApproximatelyEqual(CapWidth, other.CapWidth, 1E-14)
                   && Comparison.AreApproximatelyEqual(CapHeight, other.CapHeight, 1E-14)
                   && Equals(Fill, other.Fill)
                   && Equals(HotPass, other.HotPass)
                   && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                   && Equals(Root, other.Root);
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
