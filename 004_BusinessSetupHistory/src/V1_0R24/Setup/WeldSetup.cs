/*
 * Describes a weld by its material, type, symmetry, offset and four sections. Equality matches the
 * enums exactly, the offset within 1e-14, and the material and sections through their own Equals.
 * PipeSetup and PlateSetup compare their optional welds with it.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
	{
		/// <summary>
		/// Material and the four sections start as new instances, so fresh welds are compared
		/// section by section rather than as nulls.
		/// </summary>
		public MaterialSetup Material = new MaterialSetup();
		public WeldType WeldType;
		public WeldSymmetry WeldSymmetry;
		public double Offset;
		public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
		public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
		public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
		public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // object.Equals treats two null sections as equal and one null as unequal, so setting
            // a section to null changes the result.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType
                   && WeldSymmetry == other.WeldSymmetry
                   && Offset.AreApproximatelyEqual(other.Offset, 0.00000000000001)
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
