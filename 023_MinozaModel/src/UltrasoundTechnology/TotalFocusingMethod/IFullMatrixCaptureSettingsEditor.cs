using System;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Define a FMC settings editor.
    /// </summary>
    public interface IFullMatrixCaptureSettingsEditor : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value whether to provide an TFM envelope in phase coherence mode.
        /// </summary>
        IValueProperty<bool> TfmEnvelopeEnabled
        {
            // Only takes effect in phase coherence mode, so the value is ignored while
            // TfmModeProperty is DelayAndSum.
            get;
        }

        /// <summary>
        /// Gets the TFM mode.
        /// </summary>
        IChoiceProperty<TfmMode> TfmModeProperty
        {
            get;
        }

        /// <summary>
        /// Gets the white noise filter quantile property.
        /// </summary>
        INumericProperty<double> WhiteNoiseFilterQuantile
        {
            // WhiteNoiseFilterQuantile has an effect only when WhiteNoiseFilterEnabled is true.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the white noise filter is enabled or not.
        /// </summary>
        IValueProperty<bool> WhiteNoiseFilterEnabled
        {
            get;
        }

        /// <summary>
        /// Gets or sets the type of capture to use for the selected TFM-UT group.
        /// </summary>
        IChoiceProperty<MatrixCaptureType> MatrixCaptureType
        {
            // This choice drives which VSA firing law settings can be edited, and they are read
            // only under FullMatrixCapture.
            get;
        }
        #endregion
    }
}
