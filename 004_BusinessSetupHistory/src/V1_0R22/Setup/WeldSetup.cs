/*
 * Represents a weld: its material, type, symmetry, offset and four sections. Equality compares the
 * enums exactly, the offset and section heights within 1e-14, and each nested part through its own
 * Equals. WeldSectionSetup is the single-height section used for LandForCrossPenetration, while
 * the other three sections use AngularWeldSectionSetup.
 */
using BaseUtil.Net.Math;
using System;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            const double epsilon = 1e-14;

            return
                Comparison.AreApproximatelyEqual(Height, other.Height, epsilon);
        }

        /// <summary>
        /// A null or another type becomes null through the as-cast, which the typed Equals rejects.
        /// </summary>
        public override bool Equals(object other)
        { return Equals(other as WeldSectionSetup); }

        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode()
        { return 0; }
    }


    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// The nested parts start as new default instances, so a new WeldSetup has no null sections
        /// unless a caller assigns null.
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            const double epsilon = 1e-14;

            // The two-argument Equals is static object.Equals, so a nested part that is null on
            // both sides matches and one that is null on only one side fails.
            return
                Equals(Material, other.Material) &&
                WeldType == other.WeldType &&
                WeldSymmetry == other.WeldSymmetry &&
                Comparison.AreApproximatelyEqual(Offset, other.Offset, epsilon) &&
                Equals(Fill, other.Fill) &&
                Equals(HotPass, other.HotPass) &&
                Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        { return Equals(other as WeldSetup); }

        // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        public override int GetHashCode()
        { return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode()); }
    }
}
