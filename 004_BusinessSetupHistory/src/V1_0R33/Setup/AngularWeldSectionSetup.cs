#region

using System;
using BaseUtil.Net.Math;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// AngularWeldSectionSetup class
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        #region Public Fields

        /// <summary>
        /// The edge angle in degree
        /// </summary>
        public double Angle;

        /// <summary>
        /// The height in mm
        /// </summary>
        public double Height;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Height in mm and Angle in degrees share the same absolute tolerance,
            // DoublePrecision, despite their different units.
            return ReferenceEquals(this, other) || (Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision)
                                                    && Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision));
        }

        public override bool Equals(object other)
        {
            // Null or any other type fails the as cast and compares unequal.
            return Equals(other as AngularWeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        #endregion
    }
}
