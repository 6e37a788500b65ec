using System.Collections.Generic;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify total focusing method available in the software
    /// </summary>
    public interface IFullMatrixCaptureTechnology : ITfmTechnology
    {
        /// <summary>
        /// Gets all phased array connector
        /// </summary>
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> Connectors { get; }

        /// <summary>
        ///     Gets the full matrix capture context groups settings.
        /// </summary>
        IFullMatrixCaptureSettingsCollection Settings { get; }

        /// <summary>
        /// Create a FMC setting.
        /// </summary>
        /// <param name="identifier">identifier of the connector.</param>
        /// <param name="connector">phased array connector used.</param>
        /// <returns>Full matrix capture setting.</returns>
        IFullMatrixCaptureSettings CreateSettings(uint identifier, IPhasedArrayConnector connector);

        /// <summary>
        /// Finalize the context group update.
        /// </summary>
        /// <param name="clearData">Tells us if we have to clear the datas.</param>
        /// <param name="updateDataArea">Tells if DataArea must be updated.</param>
        void FinalizeContextGroupsUpdate(bool clearData, bool updateDataArea);

        /// <summary>
        /// Is total focusing method supported in this setup with respect to the input specimen and skew.
        /// </summary>
        /// <param name="specimen">specimen used to compute the delays.</param>
        /// <param name="availableSkews">possible wedge skews</param>
        /// <param name="supportedSkews">The subset of supported skews</param>
        /// <returns>true if TFM is currently supported, false otherwise</returns>
        bool IsTotalFocusingMethodSupported(ISpecimen specimen, IReadOnlyList<double> availableSkews, out IReadOnlyList<double> supportedSkews);

        /// <summary>
        /// Handles invalid tfm state.
        /// </summary>
        void HandleInvalidTfmDelays();
    }
}
