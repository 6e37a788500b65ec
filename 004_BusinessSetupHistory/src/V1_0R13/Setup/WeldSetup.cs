/*
 * Describes a weld by type, symmetry, offset, material and four sections, and compares welds field
 * by field. Enums must match exactly and Offset within 1e-14. Material and the sections go through
 * object.Equals, which calls each one's own Equals once both are non-null.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    [Serializable]
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;

        /// <summary>
        /// Material and every section start as fresh instances, so a new weld holds no null here
        /// unless a caller assigns one, and two nulls still compare equal.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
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

            return
                Equals(Material, other.Material) &&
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
