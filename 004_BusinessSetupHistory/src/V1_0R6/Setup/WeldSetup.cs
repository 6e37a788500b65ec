using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
{

    /// <summary>
    /// Represent a weld
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        /// <summary>
        /// The weld type
        /// </summary>
        public WeldType WeldType;
        /// <summary>
        /// Weld symmetry type
        /// </summary>
        public WeldSymmetry WeldSymmetry;
        /// <summary>
        /// Weld offset
        /// </summary>
        public double Offset;
        /// <summary>
        /// Fill section
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        /// <summary>
        /// Hot pass section
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        /// <summary>
        /// Land for cross penetration section
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        /// <summary>
        /// Root section
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        /// <summary>
        /// Indicates whether the current <see cref="WeldSetup"/> is equal to another <see cref="WeldSetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="WeldSetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="WeldSetup"/> is equal to another <see cref="WeldSetup"/>.</returns>
        /// <remarks>To be considered equal to another <see cref="WeldSetup"/>, the two instances must be have the same <see cref="WeldSetup.Material"/>, <see cref="WeldSetup.WeldType"/>, <see cref="WeldSetup.WeldSymmetry"/>,
        ///  <see cref="Offset"/>, <see cref="WeldSetup.Fill"/>, <see cref="WeldSetup.HotPass"/>, <see cref="WeldSetup.LandForCrossPenetration"/> and <see cref="WeldSetup.Root"/>.</remarks>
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

            // Material and every section start as new instances. If one is later set to null, the
            // static object.Equals still holds: two nulls are equal and one null is not. Otherwise
            // each sub-setup's own Equals decides, so Fill, HotPass and Root follow
            // AngularWeldSectionSetup's rules. Offset allows a 1e-14 difference, while WeldType
            // and WeldSymmetry must match exactly.
            return  Equals(Material, other.Material) &&
                    WeldType == other.WeldType &&
                    WeldSymmetry == other.WeldSymmetry &&
                    Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                    Equals(Fill, other.Fill) &&
                    Equals(HotPass, other.HotPass) &&
                    Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                    Equals(Root, other.Root);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            // A null argument, or one that is not a WeldSetup, becomes null here and compares
            // unequal.
            return this.Equals(other as WeldSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="WeldSetup"/>.</returns>
        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
