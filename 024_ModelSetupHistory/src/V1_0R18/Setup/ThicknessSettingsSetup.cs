/*
 * Holds a minimum and maximum thickness along with an optional thickness source, and gives them
 * value equality, a hash and a copy. Equality compares the two limits approximately through the
 * base math comparison. It hands the source comparison to the source's own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R18.Setup.Enums;
using BaseMath = BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class ThicknessSettingsSetup
    {
        #region Public Fields

        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        #endregion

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

            // A null source here matches only a null source on the other side, and the final
            // clause below then counts both-null as equal.
            if (ThicknessSource == null && other.ThicknessSource != null)
                return false;

            return
                BaseMath.Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                BaseMath.Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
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
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two limits feed the hash, with the minimum multiplied by 397 before the
                // XOR, and unchecked lets the product wrap instead of throwing.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ThicknessSettingsSetup Clone()
        {
            // The source gets its own Clone call instead of the reference being shared, and a null
            // source stays null.
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
