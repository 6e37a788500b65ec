/*
 * Describes a weld by material, type, symmetry, offset and four section setups. Each section is
 * created by a field initializer, so a new instance has no null members.
 */
using System;
using BusinessSetupHistory.V1_0R16.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup {
    public class WeldSetup : IEquatable<WeldSetup> {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // The nested setups go through the static object.Equals, which tolerates a member
            // reassigned to null and otherwise calls that member's Equals(object). Only Offset
            // uses the 1e-14 tolerance at this level.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
        }

        public override bool Equals(object other) {
            // Non-WeldSetup arguments become null through the as cast and so compare unequal.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode() {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
