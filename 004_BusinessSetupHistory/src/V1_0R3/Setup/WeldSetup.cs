/*
 * Holds a weld's material, type, symmetry and offset, and its fill, hot pass, land and root
 * sections, with value equality over all of them. Each new instance starts with fresh section and
 * material objects, so those fields are non-null unless reassigned.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class WeldSetup : System.IEquatable<WeldSetup>
    {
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Nested setups go through static object.Equals, which calls the first argument's
            // Equals(object) override when both are non-null. Offset must match within 1e-14, and
            // the enums must match exactly.
            return Equals(Material, other.Material) &&
                WeldType == other.WeldType &&
                WeldSymmetry == other.WeldSymmetry &&
                Comparison.AreApproximatelyEqual(Offset, other.Offset, 0.00000000000001) &&
                Equals(Fill, other.Fill) &&
                Equals(HotPass, other.HotPass) &&
                Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSetup);
        }

        // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        public override int GetHashCode() { return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode()); }
    }
}
