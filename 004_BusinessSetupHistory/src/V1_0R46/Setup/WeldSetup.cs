/*
 * Describes a weld: its material, the fill, hot pass, land and root sections, the weld type and
 * symmetry, and its offset, HazWidth and cap dimensions. Equals compares the material and the four
 * sections through the static object.Equals, which treats two nulls as equal and otherwise calls
 * their own Equals. The enums are compared exactly and the six doubles within 1e-14.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// The nested parts start as new instances. If one is later set to null, Equals still runs
        /// without throwing.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double UpperCapWidth;
        public double UpperCapHeight;
        public double LowerCapWidth;
        public double LowerCapHeight;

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

            // Checks run left to right and stop at the first mismatch: material, then both enums,
            // the six dimensions, and finally the fill, hot pass, land and root sections.
            return Equals(Material, other.Material) && WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)
                   && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(UpperCapWidth, other.UpperCapWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(UpperCapHeight, other.UpperCapHeight, 1e-14) &&
                   Comparison.AreApproximatelyEqual(LowerCapWidth, other.LowerCapWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(LowerCapHeight, other.LowerCapHeight, 1e-14) &&
                   Equals(Fill, other.Fill)
                   && Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration)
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
