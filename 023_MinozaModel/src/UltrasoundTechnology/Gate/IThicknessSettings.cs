namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Simple structures containing thickness settings.
    /// </summary>
    public interface IThicknessSettings
    {
        /// <summary>
        /// Minimum thickness to take into account.
        /// Reading below this value, no measurement will be taken.
        /// </summary>
        INumericProperty<double> ThicknessMinimum
        {
            // Readings below this value are dropped entirely, not clamped.
            get;
        }

        /// <summary>
        /// Maximum thickness to take into account.
        /// If the calculated thickness is above this value, the value will be clamped to this value.
        /// </summary>
        INumericProperty<double> ThicknessMaximum
        {
            // Values above this maximum are clamped to it, not dropped; this is the reverse of how
            // ThicknessMinimum is handled.
            get;
        }
    }
}
