using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Data;
using FoundationCLI.Geometry3D;
using Minoza.Model.Specimen;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify computation zone for total focusing method application.
    /// </summary>
    public interface ITotalFocusingMethodComputationZone
    {
        /// <summary>
        /// Raised when computation zone has changed.
        /// </summary>
        event ComputationZoneChanged ComputationZoneChanged;

        /// <summary>
        ///     Gets the scan offset.
        /// </summary>
        IBoundedValue<double> ScanOffset { get; }

        /// <summary>
        ///     Gets the minimum index offset.
        /// </summary>
        IBoundedValue<double> IndexOffsetMinimum { get; }

        /// <summary>
        ///     Gets the minimum zone index offset.
        /// </summary>
        IBoundedValue<double> VolumetricIndexOffsetMinimum { get; }

        /// <summary>
        ///     Gets the maximum index offset.
        /// </summary>
        IBoundedValue<double> IndexOffsetMaximum { get; }

        /// <summary>
        ///     Gets the maximum zone index offset.
        /// </summary>
        IBoundedValue<double> VolumetricIndexOffsetMaximum { get; }

        /// <summary>
        /// Disables events that might be redundant for autonomous GUI.
        /// </summary>
        void DisableInternalEventsForGUI();
        /// <summary>
        /// Enables events inherent to business core.
        /// </summary>
        void EnableInternalEventsForGUI();

        /// <summary>
        ///     Gets the index offset step.
        /// </summary>
        IBoundedValue<double> IndexOffsetStep { get; }

        /// <summary>
        ///     Gets the index offset count.
        /// </summary>
        IBoundedValue<int> IndexOffsetCount { get; }

        /// <summary>
        ///     Gets the depth offset minimum.
        /// </summary>
        IBoundedValue<double> DepthOffsetMinimum { get; }

        /// <summary>
        ///     Gets the minimum zone depth offset.
        /// </summary>
        IBoundedValue<double> VolumetricDepthOffsetMinimum { get; }

        /// <summary>
        ///     Gets the depth offset maximum.
        /// </summary>
        IBoundedValue<double> DepthOffsetMaximum { get; }

        /// <summary>
        ///     Gets the maximum zone depth offset.
        /// </summary>
        IBoundedValue<double> VolumetricDepthOffsetMaximum { get; }

        /// <summary>
        ///     Gets the depth offset step.
        /// </summary>
        IBoundedValue<double> DepthOffsetStep { get; }

        /// <summary>
        ///     Gets the depth offset count.
        /// </summary>
        IBoundedValue<int> DepthOffsetCount { get; }

        /// <summary>
        ///     Gets the  dimensionless value of resolution between two index/depth positions.
        /// </summary>
        IBoundedValue<double> Step { get; }

        /// <summary>
        ///     Gets the current status of this instance.
        /// </summary>
        /// <returns>The current status of this instance.</returns>
        IComputationZoneStatus GetStatus();

        /// <summary>
        ///     Adjust the zone.
        /// </summary>
        /// <param name="partialZoneMinIndex">Minimum index of the selected zone in data area [m].</param>
        /// <param name="partialZoneMaxIndex">Maximum index of the selected zone in data area [m].</param>
        void Adjust(NumericValueData<double> partialZoneMinIndex, NumericValueData<double> partialZoneMaxIndex);

        /// <summary>
        ///     Gets information about zone in parallel mode.
        /// </summary>
        /// <param name="indexOffset">Index offset relative to probe [m].</param>
        /// <returns>Information about zone in parallel mode.</returns>
        ITfmZoneInfo GetParallelZoneRelativeToProbe(NumericValueData<double> indexOffset);

        /// <summary>
        ///     Gets information about zone in cylindrical mode.
        /// </summary>
        /// <param name="indexOffset">Index offset relative to probe [m].</param>
        /// <param name="outerRadius">Outer radius of zone [m].</param>
        /// <returns>Information about zone in cylindrical mode.</returns>
        ITfmZoneInfo GetCylindricalZoneRelativeToProbe(NumericValueData<double> indexOffset, NumericValueData<double> outerRadius);

        /// <summary>
        /// Gets bounding box to compute volumetry.
        /// </summary>
        /// <param name="indexOffset">Index offset [m].</param>
        /// <returns>Bounding box at the given index offset.</returns>
        BoundingBox GetVolumetricBoundingBoxAtIndexOffset(double indexOffset);
    }
}
