namespace Minoza.BusinessCore
{
    /// <summary>
    /// Interpolation settings
    /// </summary>
    public class InterpolationInfo
    {
        /// <summary>
        /// Indicated the down scaling to apply before the interpolation
        /// </summary>
        public InterpolationDownScaling DownScaling { get; }

        /// <summary>
        /// Whether the feature is enabled or not
        /// </summary>
        public bool IsEnabled { get; }

        /// <summary>
        /// The interpolation factor
        /// </summary>
        public uint InterpolationFactor { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isEnabled">Whether the feature is enabled or not</param>
        /// <param name="interpolationFactor">The interpolation factor</param>
        /// <param name="downScaling">The down scaling to apply before the interpolation</param>
        public InterpolationInfo(bool isEnabled, uint interpolationFactor, InterpolationDownScaling downScaling)
        {
            IsEnabled = isEnabled;
            DownScaling = downScaling;
            InterpolationFactor = interpolationFactor;
        }
    }
}
