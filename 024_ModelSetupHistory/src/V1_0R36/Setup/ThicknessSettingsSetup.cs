/*
 * Holds a minimum and a maximum thickness and an optional source for thickness readings, and
 * compares the numbers with a tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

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

            // A null source here against a set source fails early. The opposite case fails later
            // because ThicknessSource.Equals returns false for null, so only two null sources or
            // two equal sources pass.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // Both bounds use Comparison.AreApproximatelyEqual rather than ==.
            return
                Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness)
                && Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness)
                && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact runtime-type match is required before the typed comparison runs.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The source is left out of the hash, which uses only the two bounds.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            // The source is cloned only when it is present, so a null source stays null.
            return new ThicknessSettingsSetup()
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
