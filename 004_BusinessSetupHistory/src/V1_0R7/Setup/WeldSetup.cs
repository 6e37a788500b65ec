namespace BusinessSetupHistory.V1_0R7.Setup
{
    using System;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R7.Setup.Enums;

    /// <summary>
    /// Class describing a weld setup
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material setup
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Weld type
        /// </summary>
        public WeldType WeldType;

        /// <summary>
        /// Weld symmetry
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// Age distance from beam exit point to weld centerline
        /// </summary>
        public double Offset;

        /// <summary>
        /// Angular weld fill section setup
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// Angular weld hot pass section setup
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// Weld section for cross-penetration inspection setup
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// Angular weld root section setup
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        #region IEquatable Implementation

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // Material and the four sections start as new instances, but the static object.Equals
            // still handles a field that has been set to null: two nulls match, one null does not.
            // Nested objects use their own Equals. Only Offset carries an explicit 1e-14
            // tolerance, and the two enums must match exactly.
            return Equals(Material, other.Material) &&
                   WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                   Equals(Fill, other.Fill) &&
                   Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object other)
        {
            // The cast gives null for other types, and the typed overload rejects null.
            return Equals(other as WeldSetup);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }

        #endregion
    }
}
