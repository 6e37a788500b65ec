/*
 * Describes a weld: its material, type, symmetry, offset and four sections named fill, hot pass,
 * land for cross penetration and root. Every nested setup starts as a new default instance, so
 * none is null unless replaced. Equals needs the enums to match, the offset to agree within 1e-14
 * and each nested setup to be equal by its own Equals.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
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

            // The two-argument Equals is the static object.Equals, so a nested setup replaced by
            // null equals only another null.
            return Equals(Material, other.Material) &&
                WeldType == other.WeldType &&
                WeldSymmetry == other.WeldSymmetry &&
                Math.Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                Equals(Fill, other.Fill) &&
                Equals(HotPass, other.HotPass) &&
                Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                Equals(Root, other.Root);
        }

        public override bool Equals(object other) => Equals(other as WeldSetup);
        // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        public override int GetHashCode() => unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
    }
}
