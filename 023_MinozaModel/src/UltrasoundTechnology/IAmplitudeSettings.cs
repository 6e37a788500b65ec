using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Context amplitude settings.
    /// </summary>
    public interface IAmplitudeSettings
    {
        #region Events

        /// <summary>
        /// Occurs when the <see cref="CanAutoAdjustGainToReferenceAmplitude"/> changed.
        /// </summary>
        event Action CanAutoAdjustGainChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rectification type.
        /// </summary>
        IChoiceProperty<RectificationType> RectificationType { get; }

        /// <summary>
        /// Gets the soft gain, in dB.
        /// </summary>
        INumericProperty<double> SoftGain { get; }

        /// <summary>
        /// Gets the total gain.
        /// </summary>
        INumericProperty<double> TotalGain { get; }

        /// <summary>
        /// Gets the reference gain, in dB.
        /// </summary>
        INumericProperty<double> ReferenceGain { get; }

        /// <summary>
        /// Gets a value indicating whether reference gain is activated or not.
        /// </summary>
        IValueProperty<bool> IsReferenceGainActivated { get; }

        /// <summary>
        /// Gets the adjustment gain.
        /// </summary>
        INumericProperty<double> AdjustmentGain { get; }

        /// <summary>
        /// Determines whether the gain can be auto-adjusted to reference amplitude.
        /// </summary>
        bool CanAutoAdjustGainToReferenceAmplitude { get; }

        /// <summary>
        /// Gets the amplitude to use for reference when calculating adjust gain.
        /// </summary>
        INumericProperty<double> ReferenceAmplitude { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Auto adjusts the gain to the reference amplitude of the cursors.
        /// </summary>
        void SetToReferenceAmplitude();

        /// <summary>
        /// Waits until the gain is set to the value defined by <see cref="SoftGain"/>.
        /// </summary>
        void WaitUntilSoftGainIsFinished();

        #endregion
    }
}
