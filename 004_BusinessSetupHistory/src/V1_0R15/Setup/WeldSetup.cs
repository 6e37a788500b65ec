/*
 * Describes a weld by material, type, symmetry, offset and four sections, and compares two welds
 * field by field. Enums match exactly and Offset within 1E-14. The material and sections compare
 * through their own Equals, reached by static object.Equals, so pairs of nulls compare equal.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        /// <summary>
        /// Every section and the material start as fresh instances, so two new welds compare by
        /// their default values rather than as nulls.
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

            // Material is checked first, so a material mismatch ends the comparison before any
            // section is examined.
            return Equals(this.Material, other.Material) &&
                   WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1E-14) && 
                   Equals(this.Fill, other.Fill) &&
                   Equals(this.HotPass, other.HotPass) &&
                   Equals(this.LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(this.Root, other.Root);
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
