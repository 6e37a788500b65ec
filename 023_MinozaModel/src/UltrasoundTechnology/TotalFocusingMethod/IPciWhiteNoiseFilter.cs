namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using System;

    /// <summary>
    /// Define the interface to set the white Noise Filter used when PCI
    /// (aka Phase Coherence Imaging) settings are applied.
    /// </summary>
    public interface IPciWhiteNoiseFilter
    {
        #region Public Events

        /// <summary>
        /// The event raised when the filter or the filter quantile has changed.
        /// </summary>
        event Action<double, bool> OnWhiteNoiseFilterChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the white noise filter quantile value.
        /// </summary>
        double Quantile
        {
            // Changing this changes Threshold, and OnWhiteNoiseFilterChanged passes the new
            // quantile together with the enabled state.
            get; set;
        }

        /// <summary>
        /// Gets the white noise filter threshold corresponding to the chosen quantile.
        /// </summary>
        double Threshold
        {
            get;
        }

        /// <summary>
        /// Gets the minimum percentage of points which have an amplitude above
        /// or equal to the maximum amplitude - 2.5%.
        /// </summary>
        double MinimumPercent
        {
            // Bounds the quantile range that can be chosen.
            get;
        }

        /// <summary>
        /// Gets the maximum percentage of points which have an amplitude above
        /// or equal to the maximum amplitude - 2.5%.
        /// </summary>
        double MaximumPercent
        {
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the white noise filter is enabled or not.
        /// </summary>
        bool IsEnabled
        {
            // Toggling this also raises OnWhiteNoiseFilterChanged, so listeners do not need to
            // poll this flag.
            get; set;
        }

        #endregion
    }
}
