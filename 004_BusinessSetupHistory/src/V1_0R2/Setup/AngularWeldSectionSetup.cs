using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create angular weld section setup element
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

        #region IEquatable implementation

        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14);
        }

        public override bool Equals(object other)
        {
            // A null argument, or one of another type, becomes null through "as" and so compares
            // unequal.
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
