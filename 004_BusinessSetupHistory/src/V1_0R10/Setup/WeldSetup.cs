/*
 * Describes a weld: its material, type, symmetry and offset, plus section descriptions for the
 * fill, hot pass, land and root. Every reference field starts as a new instance, and Equals
 * compares them through static object.Equals, so two nulls still match if a caller clears the same
 * field on both sides.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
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

            // Material and the sections defer to their own Equals. The enums are matched exactly,
            // and Offset is compared with tolerance argument 1e-14.
            return Equals(Material, other.Material) &&
                   WeldType == other.WeldType && 
                   WeldSymmetry == other.WeldSymmetry && 
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && 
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
