/*
 * Describes a weld: its material, type, symmetry, offset, heat-affected zone width, cap dimensions
 * and its fill, hot-pass, root and land sections. Nested parts are matched through their own
 * Equals via static object.Equals, and every dimension is matched approximately.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        /// <summary>
        /// Fill, HotPass, LandForCrossPenetration, Root and Material start as new instances, so
        /// they are only null if a caller assigns null. Two null sections still match.
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public double Offset;
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public double HazWidth;
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();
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

            // The material and the two enums are checked before the dimensions, and the section
            // comparisons run last.
            return Equals(Material, other.Material) && WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   Offset.AreApproximatelyEqual(other.Offset) &&
                   HazWidth.AreApproximatelyEqual(other.HazWidth) &&
                   UpperCapWidth.AreApproximatelyEqual(other.UpperCapWidth) &&
                   UpperCapHeight.AreApproximatelyEqual(other.UpperCapHeight) &&
                   LowerCapWidth.AreApproximatelyEqual(other.LowerCapWidth) &&
                   LowerCapHeight.AreApproximatelyEqual(other.LowerCapHeight) &&
                   Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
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
