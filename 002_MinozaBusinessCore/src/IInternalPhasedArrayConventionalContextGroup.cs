using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.Inspection;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
using Minoza.Model.UltrasoundTechnology.Sizing;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Provides properties and events useful for deep internal purposes.
    /// Aperture is the total area to be inspected.
    /// </summary>
    internal interface IInternalPhasedArrayConventionalContextGroup : IPhasedArrayConventionalContextGroup, IFormationPositionsProvider, IDgsUpdater
    {
        /// <summary>
        /// Internal contexts related to this context group.
        /// </summary>
        IReadOnlyList<IInternalContext> InternalContexts { get; }

        /// <summary>
        /// Reports the progress and results of distance amplitude correction calibration for this
        /// group.
        /// </summary>
        IDacCalibrationReporter DacCalibrationReporter { get; }

        /// <summary>
        /// merged B-Scan view related to this context group.
        /// </summary>
        IEditableMergedBScanWindow EditableMergedBScanWindow { get; }

    }
}
