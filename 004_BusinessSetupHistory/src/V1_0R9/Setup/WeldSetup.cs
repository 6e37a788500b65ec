/*
 * Describes a weld by its material, type, symmetry, offset and four section setups. The material
 * and sections are created on construction, so a new weld is fully populated. Enums are compared
 * exactly, the offset with AreApproximatelyEqual passing 1e-14, and the nested setups through
 * object.Equals, which also matches two nulls.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public Enums.WeldType WeldType;
        public Enums.WeldSymmetry WeldSymmetry;

        public double Offset;

        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {

            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Each nested setup is compared with its own typed Equals through object.Equals, so
            // its tolerance rules apply here as well.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) && Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // The as cast makes null and other types unequal.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
