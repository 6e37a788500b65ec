using BaseUtil.Net;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// General configuration for controlling the end scan.
    /// Allows observing the specimen and its weld solid, axes and the origin.
    /// </summary>
    internal interface IEndScanConfiguration : IScanConfiguration
    {
        /// <summary>
        /// The current beam formation context.
        /// </summary>
        IValueProperty<IContext> CurrentContext { get; }

        /// <summary>
        /// Exposes the percentage mode value of the end scan as a double property.
        /// </summary>
        IValueProperty<double> PercentageMode { get; }

        /// <summary>
        /// The weld solid manipulator, which normally represents the weld cap.
        /// </summary>
        ITransformableWeldSolid WeldSolid { get; }

        /// <summary>
        /// Exposes a custom weld overlay for customizing of a weld cap.
        /// </summary>
        ICustomWeldOverlay CustomWeldOverlay { get; }

        /// <summary>
        /// Shows or hides the weld cap.
        /// </summary>
        IValueProperty<bool> ShowWeld { get; }

        /// <summary>
        /// Shows or hides the center line of the weld.
        /// </summary>
        IValueProperty<bool> ShowCenterLine { get; }

        /// <summary>
        /// Shows or hides the zooming mode for current end scan.
        /// </summary>
        IValueProperty<bool> ZoomingModeStatus { get; }

        /// <summary>
        /// The specimen currently being worked with.
        /// </summary>
        ISpecimen Specimen { get; }

        /// <summary>
        /// The beam formation positioning provider for beam end calculations for the current layer.
        /// </summary>
        IBeamFormationPositioningProvider VolumeCorrectedBeamFormationPositioningProvider { get; }

        /// <summary>
        /// Creates a position pair from the cursor position. The pair has a delta that is updated during cursor
        /// dragging. Cursor transverse position is converted from the unit system of specimen to the unit system
        /// of end scan view if it is different.
        /// </summary>
        /// <param name="axisType">Axis type.</param>
        /// <returns>The position pair that is the result of position dragging,
        /// or null if the cursor is not on that axis.</returns>
        IPositionPairWithDelta CreateCursorPositionPair(AxisType axisType);

        /// <summary>
        /// Creates the position which is dependent on the cursor position.
        /// The value of the created position is updated when the cursor is being dragged.
        /// Converts the cursor position to the unit system corresponding to the position axis type.
        /// </summary>
        /// <param name="axisType">Axis type.</param>
        /// <returns>The updated position,
        /// or the position with the invalid value is the cursor is not placed on this axis.</returns>
        IPositionAccessor CreateDataCursorPosition(AxisType axisType);
    }
}
