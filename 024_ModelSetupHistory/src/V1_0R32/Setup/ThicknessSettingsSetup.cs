/*
 * Holds minimum and maximum thickness limits and an optional thickness source. The limits are
 * compared through Comparison.AreApproximatelyEqual and the source through ThicknessSourceSetup's
 * Equals.
 */
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class ThicknessSettingsSetup
    {
        public double  MinimumThickness     ;
        public double  MaximumThickness     ;
        public ThicknessSourceSetup     ThicknessSource    ;
 
        public bool Equals(ThicknessSettingsSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Together with the null-or-Equals test below, this makes the null handling symmetric.
            // Both null is equal, and a null on either side alone is unequal, because
            // ThicknessSourceSetup.Equals returns false for a null argument.
            if(ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            return    Comparison.AreApproximatelyEqual(MinimumThickness , other.MinimumThickness)
                   && Comparison.AreApproximatelyEqual(MaximumThickness , other.MaximumThickness)
                   && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));

        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only an object of exactly this runtime type can match, so derived instances compare
            // unequal.
            return obj.GetType() == GetType() && Equals((ThicknessSettingsSetup)obj);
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
            // ThicknessSource is copied through its own Clone when present and left null
            // otherwise, so the copy never shares a source object with the original.
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource  = ThicknessSource?.Clone()
            };
        }
    }

}
