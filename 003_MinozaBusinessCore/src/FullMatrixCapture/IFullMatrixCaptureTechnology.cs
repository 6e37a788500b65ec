/*
 * Specializes the total focusing method technology contract for full matrix capture. It exposes
 * phased-array connectors by identifier, creates settings for a connector, and offers follow-up
 * steps after context groups change.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public interface IFullMatrixCaptureTechnology : ITfmTechnology
    {
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> Connectors { get; } 

        /// <summary>
        /// The new modifier hides the inherited Settings behind a more specific collection type, so
        /// what a caller receives depends on the static type it calls through.
        /// </summary>
        new IFullMatrixCaptureSettingsCollection Settings { get; }

	    [System.Obsolete("This will be removed, use IContextGroupList instead")]
        ITotalFocusingMethodContextGroupCollection ContextGroups { get; }

        IFullMatrixCaptureSettings CreateSettings(uint identifier, IPhasedArrayConnector connector);

        void FinalizeContextGroupsUpdate(bool clearData, bool updateDataArea);
        
        bool IsTotalFocusingMethodSupported(ISpecimen specimen, IReadOnlyList<double> availableSkews, out IReadOnlyList<double> supportedSkews);

        void HandleInvalidTfmDelays();
    }
}
