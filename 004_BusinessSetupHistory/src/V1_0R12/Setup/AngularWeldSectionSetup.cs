/*
 * Holds the angle and height of an angular weld section and compares two sections by value,
 * treating each double as equal when it lies within BusinessSetup.DoublePrecision of the other.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// The Business Setup definition of AngularWeldSectionSetup.
    /// </summary>
    public class AngularWeldSectionSetup : System.IEquatable<AngularWeldSectionSetup>
    {
        #region Attributes/initialization
        public double Angle;
        public double Height;
        #endregion

        #region Interface Implementations: IEquatable<AngularWeldSectionSetup>
        /// <summary>
        /// Null gives false and the same instance gives true before any field is read; otherwise
        /// both Height and Angle must match within the shared tolerance.
        /// </summary>
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            bool hasSameElements =
                Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);

            return hasSameElements;
        }

        public override bool Equals(object other)
        {
            // The as cast turns any object that is not an AngularWeldSectionSetup into null, which
            // the typed overload reports as unequal.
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
