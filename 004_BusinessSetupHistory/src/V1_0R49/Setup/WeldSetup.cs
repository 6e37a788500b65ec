/*
 * Describes a weld's geometry: its type and symmetry, its material, an offset, a heat-affected
 * zone width, the upper and lower cap dimensions, and four section setups (fill, hot pass, land
 * for cross penetration and root). Equality compares the enums exactly and the six dimensions
 * within 1e-14. Material and the sections go through the static object.Equals, which allows both
 * sides to be null and otherwise defers to each part's own Equals.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public WeldType WeldType;
        public MaterialSetup Material = new MaterialSetup();
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double UpperCapWidth;
        public double UpperCapHeight;
        public double LowerCapWidth;
        public double LowerCapHeight;
        /// <summary>
        /// The section fields start non-null. Equals does not depend on that because it compares
        /// them through the static object.Equals.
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

            // && stops at the first mismatch, so a differing material skips the dimension and
            // section comparisons.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(UpperCapWidth, other.UpperCapWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(UpperCapHeight, other.UpperCapHeight, 1e-14) &&
                   Comparison.AreApproximatelyEqual(LowerCapWidth, other.LowerCapWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(LowerCapHeight, other.LowerCapHeight, 1e-14) &&
                   Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for null or unrelated arguments, which the typed Equals
            // reports as false.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            unchecked
            {
                // unchecked lets the multiplication by 397 wrap instead of throwing. Swapping the
                // two enum values generally changes the result.
                return (WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode();
            }
        }
    }
}
