/*
 * Describes a weld, with value equality: its material, type, symmetry and offset, and its fill,
 * hot pass, land and root sections. Equals compares the enums exactly and Offset within 1e-14.
 * Each part goes through the static object.Equals, which calls the part's own Equals when both
 * sides are set.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        #region Attributes
        /// <summary>
        /// Material and all four sections start as new instances, so a newly made weld has no null
        /// parts and two new welds compare their default parts.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        public WeldType WeldType;

        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        public WeldSymmetry WeldSymmetry;

        public double Offset;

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

            return Equals(Material, other.Material) &&
                   WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   (Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)) &&
                   Equals(Fill, other.Fill) &&
                   Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // Anything that is not a WeldSetup compares unequal through this as-cast.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
        #endregion
    }
}
