/*
 * Describes a weld by material, type, symmetry, offset, HazWidth, upper and lower cap sizes, and
 * four sections (fill, hot pass, land for cross penetration and root). Two welds are compared
 * field by field. Dimensions are matched within 1e-14, enums exactly, and the nested material and
 * sections through their own Equals. PipeSetup holds a WeldSetup and compares it through this
 * Equals.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// Note: HOTPASS/FILL sizing is not compared because it becomes automatically available for CIVA ES calculations.
    /// Ex.: Net software version makes modifications to V1R42 specimen setup if applicable (for example BEAMBENDER case).
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and the four sections start as fresh instances, so a new WeldSetup has no null
        /// nested parts until a caller assigns null.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;

        public double Offset;
        public double HazWidth;

        public double UpperCapWidth;
        public double UpperCapHeight;

        public double LowerCapWidth;
        public double LowerCapHeight;

        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The static object.Equals handles the nested parts: two nulls match, one null fails,
            // and otherwise the nested type's Equals decides. For the sections, that means their
            // own height or angle comparison.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType
                   && WeldSymmetry == other.WeldSymmetry
                   && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)
                   && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(UpperCapWidth, other.UpperCapWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(UpperCapHeight, other.UpperCapHeight, 1e-14)
                   && Comparison.AreApproximatelyEqual(LowerCapWidth, other.LowerCapWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(LowerCapHeight, other.LowerCapHeight, 1e-14)
                   && Equals(Fill, other.Fill)
                   && Equals(HotPass, other.HotPass)
                   && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                   && Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // A null argument, or one that is not a WeldSetup, becomes null under the as cast and
            // compares unequal.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
