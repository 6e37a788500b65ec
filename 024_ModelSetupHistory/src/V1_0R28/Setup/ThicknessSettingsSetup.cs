/*
 * Holds a thickness range and an optional ThicknessSourceSetup. Equality checks the bounds with
 * Comparison.AreApproximatelyEqual and the source with its own Equals, while the hash uses only
 * the two bounds.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R28.Setup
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

            if (this == other)
            {
                return true;
            }

            // A null source here equals only a null source on the other side; the opposite case is
            // left to ThicknessSource.Equals(null) below, which returns false.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // Example: null against set fails at the check above, set against null fails in the
            // last term, and both null passes that term.
            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                   Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
                   (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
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

            // Runtime types must match exactly, so an instance of a derived type is never equal to
            // this one.
            if (obj.GetType() != GetType())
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
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        /// <summary>
        ///     Clone the <see cref="ThicknessSettingsSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public ThicknessSettingsSetup Clone()
        {
            // A null source stays null; otherwise it is cloned, so the copy shares no
            // ThicknessSourceSetup with the original.
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
