/*
 * Holds a thickness range and an optional source of readings. The bounds are compared with an
 * approximate test and the source by value.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R22.Setup
{
    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        public bool Equals(ThicknessSettingsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // With this check, a null source on one side and a value on the other is unequal both
            // ways, because ThicknessSourceSetup.Equals rejects null; two null sources are equal.
            if (ThicknessSource == null && other.ThicknessSource != null) return false;

            // Bounds go through Comparison.AreApproximatelyEqual, so values within its tolerance
            // count as equal.
            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
                (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;

            return Equals((ThicknessSettingsSetup)obj);
        }

        // ReSharper disable NonReadonlyMemberInGetHashCode
        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two bounds are hashed; the source is left out.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }
        // ReSharper restore NonReadonlyMemberInGetHashCode

        public ThicknessSettingsSetup Clone()
        {
            // The source is deep-copied through its own Clone, and a null source stays null.
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone(),
            };
        }
    }
}
