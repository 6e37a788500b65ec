/*
 * Describes a weld by its material, type and symmetry, its offset and HazWidth, the upper and
 * lower cap sizes, and the fill, hot pass, land and root sections. Equals matches the enums
 * exactly and the six dimensions within 1e-14. Each nested setup goes through object.Equals, which
 * accepts two nulls and otherwise defers to that setup's own Equals.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;


namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class WeldSetup : System.IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and the four section setups start as new instances rather than null, so a newly
        /// built WeldSetup has every nested setup present for comparison.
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The checks short-circuit in order, so the first field that differs ends the
            // comparison before any later field is visited.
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
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions use a tolerance in Equals.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
