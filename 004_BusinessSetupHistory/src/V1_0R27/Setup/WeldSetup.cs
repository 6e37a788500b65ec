using System;
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Weld
    /// </summary>
    public class WeldSetup: IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material of the joining
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        
        /// <summary>
        /// Weld type
        /// </summary>
        public WeldType WeldType;
        /// <summary>
        /// Weld Symmetry
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// Offset from weld center
        /// </summary>
        public double Offset;

        /// <summary>
        /// Fill part of the weld
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// Hot-pass part of the weld
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// Land for cross penetration
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// Root part of the weld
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
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // The static Equals calls accept null on either side, with two nulls counting as
            // equal, and otherwise call the section's own Equals. The fields start non-null, but
            // they are public and can be set to null.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType
                   && WeldSymmetry == other.WeldSymmetry
                   && Comparison.AreApproximatelyEqual(Offset, other.Offset, epsilon: 1E-14)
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
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
