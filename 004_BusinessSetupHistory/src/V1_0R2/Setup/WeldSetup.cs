using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Géométrie de la soudure.
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Matière des pièces soudées.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Configuration de la soudure.
        /// </summary>
        public WeldType WeldType;

        /// <summary>
        /// Symmétrie de la soudure.
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// Offset de la gorge [mm].
        /// </summary>
        public double Offset;

        /// <summary>
        /// Section de "fill" de la piéce.
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// Section de "hotpass" de la piéce.
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// Section de "LandForCrossPenetration" de la piéce.
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// Section de "root" de la piéce.
        /// </summary>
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

            // Material and the four sections go through object.Equals, so both null counts as
            // equal and one null as different. They start non-null from their initializers and
            // become null only when assigned. Offset uses the 1e-14 tolerance, and the two enums
            // compare exactly.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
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
