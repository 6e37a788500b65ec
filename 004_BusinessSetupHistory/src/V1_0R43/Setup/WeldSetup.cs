/*
 * Holds a weld's material, type, symmetry, six dimensions and four section setups, and compares
 * two welds by value. The enums must match exactly, the dimensions go through
 * Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument, and the material and sections
 * go through their own Equals. If WeldType and WeldSymmetry have underlying values 2 and 1, the
 * hash is (2 * 397) ^ 1 = 795.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and the four sections start as new instances, so a default WeldSetup has no
        /// null members, yet Equals still accepts null for them.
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

        public bool Equals(WeldSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Each two-argument Equals here is static object.Equals. Both null matches, one null
            // fails, and otherwise the member's overridden Equals decides, so
            // LandForCrossPenetration applies WeldSectionSetup's tolerance on Height.
            return Equals(Material, other.Material)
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
        }

        public override bool Equals(object other) 
            => Equals(other as WeldSetup);

        /// <summary>
        /// Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        /// </summary>
        public override int GetHashCode() => unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
    }
}
