/*
 * Describes a bar specimen by its material, radius, length and scan orientation, and compares two
 * bars by value. Material is compared through its own Equals, the two doubles within
 * BusinessSetup.DoublePrecision, and the orientation enum exactly.
 */
#region

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// BarSetup class
    /// </summary>
    public class BarSetup : IEquatable<BarSetup>
    {
        #region Public Fields

        /// <summary>
        /// Starts as a new MaterialSetup, so a freshly built bar already has a material to compare.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// The radius in millimeter
        /// </summary>
        public double Radius;

        public double Length;

        public ScanOrientation ScanOrientation;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(BarSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Material goes through the static object.Equals form, so two null materials count as
            // equal and one null against a non-null is unequal.
            return ReferenceEquals(this, other) || (Equals(Material, other.Material)
                                                    && Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision)
                                                    && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                                                    && (ScanOrientation == other.ScanOrientation));
        }

        public override bool Equals(object other)
        {
            return Equals(other as BarSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
