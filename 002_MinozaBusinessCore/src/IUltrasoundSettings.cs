using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.Filter;
using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Ultrasound settings.
    /// </summary>
    public interface IUltrasoundSettings
    {
        /// <summary>
        /// Range: [0; +inf[. sec
        /// </summary>
        IBoundedValue<double> WedgeDelay { get; }

        /// <summary>
        /// Range: [1; +inf[. MHz
        /// </summary>
        IBoundedValue<double> PulserFrequency { get; }

        /// <summary>
        /// Amplitude level below which signal is rejected.
        /// </summary>
        IBoundedValue<double> RejectionLevel { get; }

        /// <summary>
        /// True when the video filter is on.
        /// </summary>
        IObservableValue<bool> IsVideoFilterEnabled { get; }

        /// <summary>
        /// Only a choice listed for this value can be set as the averaging factor.
        /// </summary>
        IChoiceValue<uint> AveragingFactor { get; }

        /// <summary>
        /// Transceiver mode; changes raise TransceiverModeChanged on the context group.
        /// </summary>
        IChoiceValue<TransceiverMode> TransceiverMode { get; }

        /// <summary>
        /// Rectification applied to the signal.
        /// </summary>
        IChoiceValue<RectificationType> RectificationType { get; }

        /// <summary>
        /// Selected filter.
        /// </summary>
        IChoiceValue<FilterInfo> Filter { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the interpolation should be enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [interpolation enabled]; otherwise, <c>false</c>.
        /// </value>
        bool InterpolationEnabled { get; set; }

        /// <summary>
        /// Gets the interpolation factor.
        /// </summary>
        uint InterpolationFactor { get; }

        /// <summary>
        /// value corresponds to the pulser width
        /// </summary>
        IChoiceValue<PulseWidthType> PulseWidthType { get; }
    }
}
