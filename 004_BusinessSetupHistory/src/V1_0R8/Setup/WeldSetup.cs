/*
 * Describes a weld (its material, type, symmetry, offset, and fill, hot pass, land and root
 * sections) with value equality over all of them. The material and the four sections are created
 * when the object is built, so a new WeldSetup already holds non-null nested setups for Equals to
 * compare.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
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

            // Nested setups go through the static object.Equals. A null on one side and an
            // instance on the other fails, and two instances defer to their own Equals overrides.
            // Offset must match within 1e-14.
            return Equals(Material, other.Material) &&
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
            // as returns null for null or any other type, which makes the result false.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
