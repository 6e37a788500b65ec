/*
 * Describes a weld: its material, type and symmetry, its offset, its HazWidth and cap dimensions,
 * and four sections. Equality passes the material and the sections to their own Equals methods and
 * compares the dimensions within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and the four sections start as default instances, so a new weld compares them
        /// without null values unless they are replaced.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public BusinessSetupHistory.V1_0R35.Setup.Enums.WeldType WeldType;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double CapWidth;
        public double CapHeight;
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Material and the sections go through object.Equals, so a section set to null on both
            // sides still matches.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(CapWidth, other.CapWidth, 1e-14) && Comparison.AreApproximatelyEqual(CapHeight, other.CapHeight, 1e-14) &&
                   Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) && Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
        }

        public override bool Equals(Object other)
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
