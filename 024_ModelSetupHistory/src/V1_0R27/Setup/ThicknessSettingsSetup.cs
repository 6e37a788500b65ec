/*
 * Holds a thickness range and an optional source that names the gate readings the thickness comes
 * from. Equals compares the bounds approximately and the source by value. GetHashCode mixes only
 * the two bounds, and Clone copies the bounds and clones the source when one is set.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    using System;

    using Math = BaseUtil.Net.Math.Comparison;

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

            // A null source on this side matches only a null source on the other. When both are
            // null, the last clause below accepts them.
            if (this.ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // Math is the alias for BaseUtil.Net.Math.Comparison, not System.Math, so each bound
            // passes when that helper finds the two values approximately equal.
            return Math.AreApproximatelyEqual(this.MinimumThickness, other.MinimumThickness) && 
                   Math.AreApproximatelyEqual(this.MaximumThickness, other.MaximumThickness) &&
                   (this.ThicknessSource == null || this.ThicknessSource.Equals(other.ThicknessSource));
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

            return this.Equals((ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (this.MinimumThickness.GetHashCode() * 397) ^ this.MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            return new ThicknessSettingsSetup
            {
                MinimumThickness = this.MinimumThickness,
                MaximumThickness = this.MaximumThickness,
                ThicknessSource = this.ThicknessSource?.Clone()
            };
        }
    }
}
