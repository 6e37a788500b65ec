using System;
using System.Diagnostics.CodeAnalysis;
using BusinessSetupHistory.V1_0R50.Setup.Enums;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    /// <summary>
    /// Represents the setup for a simple weld.
    /// </summary>
    public class WeldSetup: IEquatable<WeldSetup>
    {
        #region Field
        /// <summary>
        /// Nested parts start non-null. Equals still goes through Object.Equals, so a field set to
        /// null equals only another null. LandForCrossPenetration is a plain WeldSectionSetup,
        /// while the other sections are angular.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public AngularWeldSectionSetup Fill=new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration= new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double UpperCapWidth;
        public double UpperCapHeight;
        public double LowerCapWidth;
        public double LowerCapHeight;
        #endregion

        #region Methods

        #region IEquatable

        #region Overrride
        /// <summary>
        /// This method override the virtual Equals(Object).
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as WeldSetup);
        }
        /// <summary>
        /// This method override the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode();
            }
        }
        #endregion

        #region IEquatable members

        /// <summary>
        /// Compare 2 WeldSetup objects.
        /// </summary>
        /// <param name="other"> WeldSetup object.</param>
        /// <returns> Return if the 2 WeldSetup objects are identicals or not.</returns>
        public bool Equals(WeldSetup other)
        {
            // Check if the other object is null or if they are the reference of a same object.
            if (other == null) { return false; }
            // Every field must agree. Enums are compared exactly, dimensions within 1e-14, and
            // nested sections through their own Equals.
            if (ReferenceEquals(this, other)) { return true; }
            // Check the attributes.
            return Object.Equals(Material, other.Material)
                && WeldType == other.WeldType
                && WeldSymmetry == other.WeldSymmetry
                && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14)
                && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1e-14)
                && Comparison.AreApproximatelyEqual(UpperCapWidth, other.UpperCapWidth, 1e-14)
                && Comparison.AreApproximatelyEqual(UpperCapHeight, other.UpperCapHeight, 1e-14)
                && Comparison.AreApproximatelyEqual(LowerCapWidth, other.LowerCapWidth, 1e-14)
                && Comparison.AreApproximatelyEqual(LowerCapHeight, other.LowerCapHeight, 1e-14)
                && Object.Equals(Fill, other.Fill)
                && Object.Equals(HotPass, other.HotPass)
                && Object.Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                && Object.Equals(Root, other.Root);
        }
        #endregion
        #endregion
        #endregion
    }
}
