using System;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: WeldSetup
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Weld type (Normal, "OneSideWeld", "RemovedRoot", "Two10", Two5")
        /// </summary>
        public WeldType WeldType;

        /// <summary>
        /// Weld symmetry (Sym = Symmetry, ASym = "Asymmetry")
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// The offset of the center of the weld from the projection of the center of the plate in the scanning axis
        /// </summary>
        public double Offset;

        /// <summary>
        /// Material in the weld, can be different from the plate/pipe
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Fill section of the weld
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// Hot pass section of the weld
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// Land for cross penetration section of the weld
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// Root section of the weld
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        /// <summary>
        /// Weld material is compared on its own, apart from the part material, since the two may
        /// differ.
        /// </summary>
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

            // Material is checked first and the sections last. Each section goes through the
            // static object.Equals, so a section set to null matches only another null section.
            // The offset uses a 1e-14 tolerance, while type and symmetry must match exactly.
            return Equals(this.Material, other.Material) && this.WeldType == other.WeldType && this.WeldSymmetry == other.WeldSymmetry &&
                Comparison.AreApproximatelyEqual(this.Offset, other.Offset, 1e-14) && Equals(this.Fill, other.Fill) && Equals(this.HotPass, other.HotPass) && Equals(this.LandForCrossPenetration, other.LandForCrossPenetration) &&
                Equals(this.Root, other.Root);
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
