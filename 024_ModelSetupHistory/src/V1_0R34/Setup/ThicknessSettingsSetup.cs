/*
 * Holds a minimum and a maximum thickness and an optional thickness source, comparing the
 * thicknesses approximately and the source exactly.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R34.Setup.Enums;


namespace ModelSetupHistory.V1_0R34.Setup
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

            // Ignore Datalog Thickness CScan Threshold capability introduced within V13.2
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // Together with the check above, null sources match only each other. (null, null)
            // passes, while (null, set) and (set, null) fail, the latter because
            // ThicknessSourceSetup.Equals rejects null. Both bounds go through
            // Comparison.AreApproximatelyEqual.
            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness)
                                          && Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness)
                                          && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ThicknessSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two thickness bounds feed the hash; the source is left out.
                return (MinimumThickness.GetHashCode()*397) ^ MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            // The source is copied through its own Clone when present and stays null otherwise.
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
