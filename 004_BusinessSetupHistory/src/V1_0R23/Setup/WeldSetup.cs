/*
 * Describes a weld: its material, type, symmetry, offset and four sections, namely fill, hot pass,
 * land for cross penetration and root. Equality matches the enums exactly, the offset within 1e-14
 * and each nested part through its own Equals, while the hash code uses only the two enums.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Every nested part starts as a new instance, so a fresh WeldSetup has no null sections to
        /// guard against.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;

        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        #region Equality members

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

            // The two-argument Equals calls are object.Equals, so two null parts match, one null
            // part fails, and otherwise the part's own override decides.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) && Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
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

        #endregion
    }
}
