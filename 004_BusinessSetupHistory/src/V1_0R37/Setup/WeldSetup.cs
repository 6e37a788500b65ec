/*
 * Describes a weld: its material, type, symmetry, offset, HazWidth, cap size and four section
 * setups for the fill, hot pass, land for cross penetration and root. Equals compares the enums
 * exactly and the dimensions within 1e-14. Each nested setup goes through object.Equals, so null
 * on both sides matches and otherwise the nested type's Equals(object) decides.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and the four sections start as new instances, so a new weld holds no null
        /// nested setups unless one is later set to null.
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
        /// <summary>
        /// The only section of the plain WeldSectionSetup type, compared by height alone; the other
        /// three are AngularWeldSectionSetup.
        /// </summary>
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
                WeldType.Equals(other.WeldType) &&
                WeldSymmetry.Equals(other.WeldSymmetry) &&
                Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) &&
                Comparison.AreApproximatelyEqual(CapWidth, other.CapWidth, 1e-14) &&
                Comparison.AreApproximatelyEqual(CapHeight, other.CapHeight, 1e-14) &&
                Equals(Fill, other.Fill) &&
                Equals(HotPass, other.HotPass) &&
                Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // The as cast turns null or another type into null, which the typed Equals rejects.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
