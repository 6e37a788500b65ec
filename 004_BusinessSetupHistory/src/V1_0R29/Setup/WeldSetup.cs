/*
 * Describes a weld by its material, type, symmetry, offset, HazWidth and four section setups.
 * Fields are compared one by one, with a 1e-14 tolerance on the two doubles and nested Equals on
 * the material and sections.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        /// <summary>
        /// The material and the four sections start as new instances, so a new WeldSetup has no
        /// null section until one is assigned.
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // object.Equals handles nulls before delegating to each nested type's Equals, so a
            // section set to null on both sides still compares equal.
            return Equals(Material, other.Material) && WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) && Equals(Fill, other.Fill) &&
                    Equals(HotPass, other.HotPass) && Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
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
