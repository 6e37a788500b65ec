/*
 * Holds a minimum and a maximum thickness and an optional thickness source, comparing the doubles
 * with a tolerance and copying the source through its Clone. Equals(ThicknessSettingsSetup) is
 * declared without implementing IEquatable, so generic collections reach it through the object
 * override, which checks the exact type first.
 */
using System;

using BaseUtil.Net.Math;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class ThicknessSettingsSetup
    {
        #region Variables

        public double MinimumThickness;

        public double MaximumThickness;

        public ThicknessSourceSetup ThicknessSource;

        #endregion
        #region IEquatable<ThicknessSettingsSetup> Methods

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

            // A null local source against a set one is unequal. A set local source against a null
            // one is also unequal, because ThicknessSource.Equals returns false for null.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            return
                Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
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
                // Hashes only the two thicknesses; ThicknessSource does not contribute.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            // ThicknessSource?.Clone() keeps a null source null in the copy.
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }

        #endregion
    }
}
