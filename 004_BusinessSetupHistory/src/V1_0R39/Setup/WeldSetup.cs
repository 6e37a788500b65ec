using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Detailed information about a weld
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Wedl material
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Type of the weld
        /// </summary>        
        public WeldType WeldType;

        /// <summary>
        /// Gets or sets the weld symmetry type.
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// Distance from the front of the probe to the center of the Fill.
        /// </summary>        
        public double Offset;

        /// <summary>
        /// Haz width in mm
        /// </summary>
        public double HazWidth;

        /// <summary>
        /// Gets or sets the width in mm of the upper cap.
        /// </summary>
        public double UpperCapWidth;

        /// <summary>
        /// Gets or sets the height in mm of the upper cap.
        /// </summary>
        public double UpperCapHeight;

        /// <summary>
        /// Gets or sets the width in mm of the lower cap.
        /// </summary>
        public double LowerCapWidth;

        /// <summary>
        /// Gets or sets the height in mm of the lower cap.
        /// </summary>
        public double LowerCapHeight;

        /// <summary>
        /// The weld fill
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// The weld hot pass
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// The weld cross penetration
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// The weld root
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        #region IEquatable
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(WeldSetup other)
        {
            // A null other is never equal. The same instance is equal without comparing its
            // fields.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Material and the four sections go through static object.Equals, so null on both
            // sides matches and null on one side does not. The field initializers make them
            // non-null unless reassigned. Enums are checked before the six doubles, which use a
            // tolerance of 1e-14. The first difference ends the comparison.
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

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other) => Equals(other as WeldSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
        #endregion
    }
}
