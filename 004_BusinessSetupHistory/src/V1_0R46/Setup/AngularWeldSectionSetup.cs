using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    /// <summary>
    /// Angular weld section geometry. Two sections are equal when height and angle each agree
    /// within 1e-14.
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(AngularWeldSectionSetup other)
        {
            // A null argument is never equal. The same-instance check returns before any tolerance
            // comparison runs.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return 
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14);
        }

        public override bool Equals(object other)
        {
            var p = other as AngularWeldSectionSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
    }
}
