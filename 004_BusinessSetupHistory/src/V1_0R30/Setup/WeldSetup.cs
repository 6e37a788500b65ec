/*
 * Describes a weld through its material, type and symmetry, Offset and HazWidth in metres, and
 * four sections. Fill, HotPass and Root are angular sections, and LandForCrossPenetration is a
 * height-only section. Equals compares the enums exactly, the two lengths within 1e-14, and the
 * material and sections through their own Equals.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup
{
    public class WeldSetup : System.IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material and all four sections start as new objects rather than null. A fresh weld holds
        /// no null in these fields until one is assigned.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset; // [m]
        public double HazWidth; // [m]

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

            const double TOLERANCE = 1e-14;
            // The static object.Equals calls let a null Material or section match only another
            // null. Otherwise they call that object's own Equals.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType
                   && WeldSymmetry == other.WeldSymmetry
                   && Comparison.AreApproximatelyEqual(Offset, other.Offset, TOLERANCE)
                   && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, TOLERANCE)
                   && Equals(Fill, other.Fill)
                   && Equals(HotPass, other.HotPass)
                   && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                   && Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSetup);
        }
        
        // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        public override int GetHashCode() { return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode()); }
    }
}
