using System;
using BusinessSetupHistory.V1_0R31.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// One weld section, described by its height.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Height of the section (m)
        /// </summary>
        public double Height;

        /// <summary>
        /// Compare 2 WeldSection setups for equality
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Height.AreApproximatelyEqual(other.Height);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
    /// <summary>
    /// Weld geometry. Material and the sections start non-null, so a default instance compares
    /// without nulls.
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material properties
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        /// <summary>
        /// Weld type
        /// </summary>
        public WeldType WeldType;
        /// <summary>
        /// Weld symmetry type
        /// </summary>
        public WeldSymmetry WeldSymmetry;
        /// <summary>
        /// Distance in meter between specimen border and start to read of weld chamfer
        /// </summary>
        public double Offset;
        /// <summary>
        /// Width of Heat Affected Zone (m)
        /// </summary>
        public double HazWidth;
        /// <summary>
        /// Width of the groove (m)
        /// </summary>
        public double CapWidth;
        /// <summary>
        /// Height of the groove (m)
        /// </summary>
        public double CapHeight;
        /// <summary>
        /// Angular Weld fill section from "TOP" to "DEVELOPMENT" WeldSection
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        /// <summary>
        /// Angular Weld fill hot pass section from "TOP" to "DEVELOPMENT" WeldSection
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        /// <summary>
        /// Weld cross penetration land section from "FACE" to "BOTTOM" WeldSection
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        /// <summary>
        /// Angular Weld root section from "TOP" to "DEVELOPMENT" WeldSection
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        /// <summary>
        /// Compare 2 Weld setups for equality
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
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

            // Material and sections go through static object.Equals, so sections null on both
            // sides count as equal. Types compare exactly; offset, widths and height compare with
            // tolerance.
            return Equals(Material, other.Material) &&
                   WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   Offset.AreApproximatelyEqual(other.Offset) &&
                   HazWidth.AreApproximatelyEqual(other.HazWidth) &&
                   CapWidth.AreApproximatelyEqual(other.CapWidth) &&
                   CapHeight.AreApproximatelyEqual(other.CapHeight) &&
                   Equals(Fill, other.Fill) &&
                   Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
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
