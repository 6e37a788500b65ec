/*
 * Describes a weld as a type, a symmetry, six dimensions, a material and four section setups, and
 * compares two welds by value. The typed Equals checks the material first, then the enums, then
 * the six doubles within a 1e-14 tolerance, and last the four sections.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double UpperCapWidth;
        public double UpperCapHeight;
        public double LowerCapWidth;
        public double LowerCapHeight;
        /// <summary>
        /// All five nested setups start as instances; Equals still accepts null pairs through the
        /// static object.Equals.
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

            // Material and the sections use the static object.Equals, so matching nulls pass and a
            // single null fails. The first mismatch ends the chain.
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
            // The as cast turns null and other types into null, and the typed Equals then returns
            // false.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
