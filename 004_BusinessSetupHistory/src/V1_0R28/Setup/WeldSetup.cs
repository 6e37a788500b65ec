/*
 * Describes a weld by material, type, symmetry, offset and four section setups, with value
 * equality and a hash that agrees with it. Material and every section start as new instances, so a
 * fresh weld is compared section by section instead of null against null.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class WeldSetup : System.IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public Enums.WeldType WeldType;

        public Enums.WeldSymmetry WeldSymmetry;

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

            // Material and the four sections go through static object.Equals, so a field that is
            // null on both sides matches and one null on a single side fails. Otherwise each
            // type's Equals(object) decides. Offset uses Comparison.AreApproximatelyEqual at
            // 1e-14.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType 
                   && WeldSymmetry == other.WeldSymmetry 
                   && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)
                   && Equals(Fill, other.Fill)
                   && Equals(HotPass, other.HotPass)
                   && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                   && Equals(Root, other.Root);
        }

        /// <summary>
        /// as turns a null or other-typed argument into null, which the typed Equals answers with
        /// false.
        /// </summary>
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
