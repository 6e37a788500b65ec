/*
 * Holds a thickness range and an optional source for the thickness reading. Equality uses a
 * tolerance on the bounds and an exact comparison of the source, and Clone deep-copies the source.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using BaseUtil.Net.Math;

    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        public bool Equals(ThicknessSettingsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // If this side's source is null, equality needs the other's to be null too. If it is
            // set, ThicknessSource.Equals returns false for a null other, so the check is
            // symmetric.
            if (ThicknessSource == null && other.ThicknessSource != null)
                return false;

            // The bounds go through Comparison.AreApproximatelyEqual rather than ==.
            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness)
                   && Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness)
                   && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((ThicknessSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses only the two bounds.
                return (MinimumThickness.GetHashCode()*397) ^ MaximumThickness.GetHashCode();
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
