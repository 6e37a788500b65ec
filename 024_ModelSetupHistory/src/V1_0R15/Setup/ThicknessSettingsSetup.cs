/*
 * Holds the allowed thickness range and the gate source used for thickness. The two bounds are
 * compared with a tolerance, and Clone always builds a new source object.
 */
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R15.Setup
{
    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        public bool Equals(ThicknessSettingsSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The bounds go through BaseUtil's approximate comparison, not through ==. A null
            // ThicknessSource on this instance throws here, while a null source on the other
            // instance makes ThicknessSourceSetup.Equals return false.
            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                   Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
                   ThicknessSource.Equals(other.ThicknessSource);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type before casting, so a derived instance is never
            // equal.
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
                // Only the two bounds feed the hash; ThicknessSource does not add to it.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            return new ThicknessSettingsSetup()
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = new ThicknessSourceSetup()
                {
                    FirstGateId = ThicknessSource?.FirstGateId,
                    FirstEventType = ThicknessSource?.FirstEventType,
                    FirstPeakType = ThicknessSource?.FirstPeakType,
                    SecondGateId = ThicknessSource?.SecondGateId,
                    SecondEventType = ThicknessSource?.SecondEventType,
                    SecondPeakType = ThicknessSource?.SecondPeakType
                }
            };
        }
    }
}
