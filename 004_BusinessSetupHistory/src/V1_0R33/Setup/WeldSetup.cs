/*
 * Describes a weld: its material, type, symmetry, offset, widths, cap height and four sections.
 * Equals compares the enums exactly, the dimensions within 1e-14, and the material and sections
 * through their own Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// The material and all four sections start as new instances, so a freshly built weld has
        /// no null parts. object.Equals still handles null if any of them is reassigned.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        public WeldType WeldType;

        public WeldSymmetry WeldSymmetry;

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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every part must match. One section outside tolerance makes the whole weld unequal,
            // and that in turn makes any plate or pipe holding it unequal.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) && Comparison.AreApproximatelyEqual(CapWidth, other.CapWidth, 1e-14) && Comparison.AreApproximatelyEqual(CapHeight, other.CapHeight, 1e-14) && Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) && Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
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
