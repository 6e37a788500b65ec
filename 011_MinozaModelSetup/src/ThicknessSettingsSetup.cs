/*
 * Holds a minimum and maximum thickness and an optional thickness source, with value equality and
 * copying. Equals compares the bounds approximately and the source through its own Equals. Clone
 * deep-copies the source when present and keeps null as null.
 */
using BaseUtil.Net.Math;
using System;

namespace Minoza.Model.Setup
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

            // Only the case where this side is null and the other is not is rejected here. When
            // this side has a source, the comparison is left to ThicknessSourceSetup.Equals.
            if ((ThicknessSource == null && other.ThicknessSource != null))
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
                (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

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

            // Exact runtime types must match, so a derived-type instance never equals this one
            // through Equals(object).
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
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            return new ThicknessSettingsSetup
                       {
                           MinimumThickness = MinimumThickness,
                           MaximumThickness = MaximumThickness,
                           ThicknessSource = ThicknessSource != null ? ThicknessSource.Clone() : null
                       };
        }
    }
}
