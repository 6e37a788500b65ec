/*
 * Describes a weld by material, type, symmetry, offset and four sections, and compares welds
 * through all of them. Fill, hot pass and root are angular sections, while the land for cross
 * penetration is a plain WeldSectionSetup.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and every section start as fresh instances, so a new WeldSetup holds no null
        /// parts. Equals still uses static object.Equals, which tolerates nulls if these fields are
        /// cleared later.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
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

            // Checks run in field order and return at the first mismatch, Material first. Nested
            // objects compare through their own Equals, and the Root comparison's result is
            // returned directly.
            if (!Equals(Material, other.Material))
                return false;
            if (WeldType != other.WeldType)
                return false;
            if (WeldSymmetry != other.WeldSymmetry)
                return false;
            if (!Comparison.AreApproximatelyEqual(Offset, other.Offset))
                return false;
            if (!Equals(Fill, other.Fill))
                return false;
            if (!Equals(HotPass, other.HotPass))
                return false;
            if (!Equals(LandForCrossPenetration, other.LandForCrossPenetration))
                return false;
            return Equals(Root, other.Root);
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
