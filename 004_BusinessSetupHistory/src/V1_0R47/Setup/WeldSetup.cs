/*
 * Describes a weld by its material, type, symmetry, offset, HazWidth, upper and lower cap
 * dimensions, and four sections: Fill, HotPass, LandForCrossPenetration and Root. Equality
 * compares the enums exactly, the six dimensions within 1e-14 and the nested setups through their
 * own Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// The nested setups start non-null, but static object.Equals below still handles a null on
        /// either side: two nulls match and one null fails.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double UpperCapWidth;
        public double UpperCapHeight;
        public double LowerCapWidth;
        public double LowerCapHeight;
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        #region IEquatable

        public bool Equals(WeldSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Fill, HotPass and Root share the angular section type, while LandForCrossPenetration
            // uses the height-only WeldSectionSetup. Each section is compared by its own type's
            // rules.
            var isEqual =
                Equals(Material, other.Material)
                && WeldType == other.WeldType
                && WeldSymmetry == other.WeldSymmetry
                && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)
                && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14)
                && Comparison.AreApproximatelyEqual(UpperCapWidth, other.UpperCapWidth, 1e-14)
                && Comparison.AreApproximatelyEqual(UpperCapHeight, other.UpperCapHeight, 1e-14)
                && Comparison.AreApproximatelyEqual(LowerCapWidth, other.LowerCapWidth, 1e-14)
                && Comparison.AreApproximatelyEqual(LowerCapHeight, other.LowerCapHeight, 1e-14)
                && Equals(Fill, other.Fill)
                && Equals(HotPass, other.HotPass)
                && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                && Equals(Root, other.Root);

            return isEqual;
        }
        public override bool Equals(object other) { return Equals(other as WeldSetup); }
        // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        public override int GetHashCode() { return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode()); }
        #endregion

    }
}
