/*
 * Holds minimum and maximum thickness with an optional thickness source. Both thickness values are
 * compared with a tolerance.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using BaseUtil.Net.Math;
    using Layout.Scan.Descriptors;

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

            // A null source on this side matches only a null on the other. A non-null source
            // against a null one fails inside ThicknessSourceSetup.Equals, which returns false for
            // null.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // Both thickness values use the approximate comparison. A null source here is reached
            // only when the other side is null too.
            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) && Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            { return false; }

            if (ReferenceEquals(this, obj))
            { return true; }

            if (obj.GetType() != GetType())
            { return false; }

            return Equals((ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The source is left out of the hash, so setups that differ only by source share a
                // hash, and Equals still tells them apart.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            // The source is cloned when present and stays null otherwise.
            return new ThicknessSettingsSetup()
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
