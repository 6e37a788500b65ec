/*
 * Describes a weld by its material, type, symmetry, offset and its fill, hot pass, land and root
 * sections, and compares all of them by value.
 */
using BaseUtil.Net.Math;
using JetBrains.Annotations;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class WeldSetup: System.IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public Enums.WeldType WeldType;
        public Enums.WeldSymmetry WeldSymmetry;
        public double Offset;

        /// <summary>
        /// The sections start as new objects, so a fresh WeldSetup compares its sections through
        /// their own Equals rather than as nulls.
        /// </summary>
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

            // Nested parts use static object.Equals, which handles nulls and then calls each
            // part's overridden Equals. Offset is the only number compared directly here, within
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
