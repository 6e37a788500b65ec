/*
 * Describes a weld by its material, four sections, type, symmetry and offset. Equality checks the
 * enums exactly, the offset within 1e-14, and each part through its own Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        /// <summary>
        /// Fill, HotPass, LandForCrossPenetration and Root start as new instances, so a new weld
        /// compares its sections without null cases.
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;

        public double Offset;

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

            // The enums and the offset are checked before the nested parts, so a cheap mismatch
            // stops before the deeper comparisons.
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
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
