/*
 * Holds a thickness range and an optional source for the measurement. The bounds are compared with
 * a tolerance, and Clone makes a deep copy.
 */
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        /// <inheritdoc />
        public bool Equals(ThicknessSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A null source here matches only a null source there. The opposite case, a non-null
            // source here against null there, falls to ThicknessSource.Equals, which returns false
            // for null.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // The bounds are compared through the AreApproximatelyEqual extension and not with
            // exact ==.
            return MinimumThickness.AreApproximatelyEqual(other.MinimumThickness) &&
                MaximumThickness.AreApproximatelyEqual(other.MaximumThickness)
                && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ThicknessSettingsSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two bounds feed the hash. ThicknessSource does not.
                int hashCode = MinimumThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ MaximumThickness.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// The doubles are copied and the source is cloned in depth. A null source stays null.
        /// </summary>
        public ThicknessSettingsSetup Clone()
        {
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
