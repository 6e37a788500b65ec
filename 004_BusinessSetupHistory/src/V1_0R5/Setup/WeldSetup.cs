/*
 * Describes a weld by material, type, symmetry and offset, with fill, hot pass, root and land
 * sections, and compares two welds by value.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        #region Descriptors
        /// <summary>
        /// Material and every section start as new instances, so a new weld has no null parts.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();
        #endregion

        #region Public methods
        public bool Equals(WeldSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Material and the sections go through the static object.Equals, which handles nulls
            // and then calls each part's Equals(object). The enums must match exactly, and Offset
            // uses a tolerance argument of 1e-14.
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
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only exactly compared value fields are hashed; Offset is compared with a tolerance.
            unchecked
            {
                // Example: equal welds share WeldType and WeldSymmetry, so they hash alike even
                // when their Offset values differ slightly.
                return (WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode();
            }
        }
        #endregion
    }
}
