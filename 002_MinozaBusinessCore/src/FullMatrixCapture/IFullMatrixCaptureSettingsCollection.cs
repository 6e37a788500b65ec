using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Observable collection of FMC settings
    /// </summary>
    public interface IFullMatrixCaptureSettingsCollection : IObservableDictionary<uint, IFullMatrixCaptureSettings>
    {
        /// <summary>
        /// Swaps an existing setting with a new setting.
        /// </summary>
        /// <param name="sourceSettings">The settings to remove.</param>
        /// <param name="newSettings">The settings to add.</param>
        void Swap(IFullMatrixCaptureSettings sourceSettings, IFullMatrixCaptureSettings newSettings);
    }
}
