using System;
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Weld geometry: material, type, symmetry, offsets, cap sizes and four nested sections, all of
    /// which take part in equality.
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Nested parts start non-null, so a fresh setup compares them field by field rather than
        /// as nulls.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;

        /// <summary>Horizontal distance between the upper cap center and the lower cap center along the scan axis</summary>
        public double Offset;

        /// <summary>Heat Affect Zone width</summary>
        public double HazWidth;

        /// <summary>Backwall-side raw information of the weld</summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>Red chevon in Minoza</summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// [Applicable only for Narrow Gap and Double Narrow Gap Welds] Golden chevon in Minoza
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        /// <summary>Top-side width in Minoza</summary>
        public double UpperCapWidth;

        /// <summary>Top-side height in Minoza</summary>
        public double UpperCapHeight;

        /// <summary>Bottom-side width in Minoza</summary>
        public double LowerCapWidth;

        /// <summary>Bottom-side height in Minoza</summary>
        public double LowerCapHeight;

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
            // The two-argument Equals here is the static object.Equals. Two null nested parts
            // therefore match, and a null on one side only does not. Numeric fields pass 1e-14 as
            // the tolerance.
            return Equals(this.Material, other.Material)
                   && this.WeldType == other.WeldType
                   && this.WeldSymmetry == other.WeldSymmetry
                   && Comparison.AreApproximatelyEqual(this.Offset, other.Offset, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.HazWidth, other.HazWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.UpperCapWidth, other.UpperCapWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.UpperCapHeight, other.UpperCapHeight, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.LowerCapWidth, other.LowerCapWidth, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.LowerCapHeight, other.LowerCapHeight, 1e-14)
                   && Equals(this.Fill, other.Fill)
                   && Equals(this.HotPass, other.HotPass)
                   && Equals(this.LandForCrossPenetration, other.LandForCrossPenetration)
                   && Equals(this.Root, other.Root);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
