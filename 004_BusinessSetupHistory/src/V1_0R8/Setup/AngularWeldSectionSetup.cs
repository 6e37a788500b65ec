/*
 * Holds one angular weld section as an angle and a height, and gives two sections value equality
 * where each value only has to agree within BusinessSetup.DoublePrecision.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    public class AngularWeldSectionSetup : System.IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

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

            return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or an object of another type becomes null through 'as', so the typed overload
            // returns false for it.
            return Equals(other as AngularWeldSectionSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
    }
}
