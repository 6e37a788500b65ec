using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    /// <summary>
    /// Weld preparation: type, symmetry, offset, HAZ and cap sizes, material, and four section
    /// setups.
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Type of the weld
        /// </summary>
        public WeldType WeldType;

        /// <summary>
        /// Weld symmetry
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// The offset relative to the standard preparation (Asymmetry)
        /// </summary>
        public double Offset;

        /// <summary>
        /// The width of HAZ (mm)
        /// </summary>
        public double HazWidth;

        /// <summary>
        /// Upper cup width (mm)
        /// </summary>
        public double UpperCapWidth;

        /// <summary>
        /// Upper cup height
        /// </summary>
        public double UpperCapHeight;

        /// <summary>
        /// Lower cap width (mm)
        /// </summary>
        public double LowerCapWidth;

        /// <summary>
        /// Lower cap height (mm)
        /// </summary>
        public double LowerCapHeight;

        /// <summary>
        /// Setup of the weld material
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Fill area setup
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// Hot path area setup
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// Land for cross penetration setup
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// Root area setup
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        #region Public methods
       
        public bool Equals(WeldSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Enums are compared exactly and the six sizes within 1e-14. Material and the four
            // sections use static Equals, so null on both sides counts as equal. They start as new
            // instances, so they are null only if assigned null.
            return Equals(Material, other.Material) && WeldType == other.WeldType && WeldSymmetry == other.WeldSymmetry && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14) && Comparison.AreApproximatelyEqual(UpperCapWidth, other.UpperCapWidth, 1e-14) && Comparison.AreApproximatelyEqual(UpperCapHeight, other.UpperCapHeight, 1e-14) && Comparison.AreApproximatelyEqual(LowerCapWidth, other.LowerCapWidth, 1e-14) && Comparison.AreApproximatelyEqual(LowerCapHeight, other.LowerCapHeight, 1e-14) && Equals(Fill, other.Fill) && Equals(HotPass, other.HotPass) && Equals(LandForCrossPenetration, other.LandForCrossPenetration) && Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // The as-cast yields null for other types, so the result is false.
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }

        #endregion
    }
}
