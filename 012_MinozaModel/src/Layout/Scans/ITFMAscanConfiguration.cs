/*
 * Supplies a TFM A-scan view with direct cursor factories, specimen, grid and gate toggles,
 * computation zone and grid colour. It also gives amplitude and volumetric cell counts, zoom
 * state, reference amplitude with tolerance and the current TFM state. The plain A-scan
 * configuration has an ultrasound cell count where this one has a volumetric count.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Layout.Scans
{
    internal interface ITFMAscanConfiguration : IScanConfiguration
    {
        IPositionPairWithDelta CreateCursorPositionPair (AxisType axisType);

        IPositionAccessor CreateDataCursorPosition (AxisType axisType);

        IInternalSpecimen InternalSpecimen { get; }
        IValueProperty<bool> ShowGrid { get; }
        IValueProperty<bool> ShowGates { get; }
        IComputationZone ComputationZone { get; }
        IValueProperty<AscanGridColorType> GridColor { get; }
        INumericProperty<int> AmplitudeCellQuantity { get; }
        INumericProperty<int> VolumetricCellQuantity { get; }
        IValueProperty<bool> ZoomingModeStatus { get; }

        INumericProperty<double> ReferenceAmplitude { get; }
        INumericProperty<double> ReferenceAmplitudeTolerance { get; }

        State CurrentState { get; }
    }
}
