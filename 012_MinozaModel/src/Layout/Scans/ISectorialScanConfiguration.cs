/*
 * Supplies a sectorial scan with its state machine, both programmed and live A-scan windows, and
 * percentage mode. It also gives the current context, weld solid and custom weld overlay, and
 * toggles for center line, weld, legs and gates. Beyond those it covers part geometry, zoom, two
 * positioning providers, specimen, inspection, GPU destination, unit system and TCG data. Cursor
 * pairs and data cursors come from Try methods that return false on failure.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Layout.Scans
{
    internal interface ISectorialScanConfiguration : IScanConfiguration
    {
        IStateMachine StateMachine { get; }
        /// <summary>
        /// The programmed start and range sit beside AScanStart and AScanRange, so the two windows
        /// are separate properties.
        /// </summary>
        INumericProperty<double> ProgrammedAScanStart { get; }
        INumericProperty<double> ProgrammedAScanRange { get; }
        INumericProperty<double> AScanStart { get; }
        INumericProperty<double> AScanRange { get; }
        IValueProperty<double> PercentageMode { get; }

        IValueProperty<IContext> CurrentContext { get; }
        ITransformableWeldSolid WeldSolid { get; }
        ICustomWeldOverlay CustomWeldOverlay { get; }

        IValueProperty<bool> ShowCenterLine { get; }
        IValueProperty<bool> ShowWeld { get; }

        IValueProperty<bool> ShowLegs { get; }
        IValueProperty<bool> ShowMultipleLegs { get; }
        IValueProperty<bool> ShowGates { get; }
        IValueProperty<PartType> PartType { get; }
        IValueProperty<double> PlateThickness { get; }

        IValueProperty<bool> ZoomingModeStatus { get; }

        IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider { get; }
        /// <summary>
        /// A second positioning provider of a different interface type, exposed alongside the one
        /// above.
        /// </summary>
        IAngleCorrectedBeamFormationPositioningProvider BusinessAngleCorrectedBeamFormationPositioningProvider { get; }

        ISpecimen Specimen { get; }
        IInternalSpecimen InternalSpecimen { get; }
        IInternalInspection Inspection { get; }
        IPatchAxisContainer PatchAxisContainer { get; }

        bool IsGateDisplayedOnDataCursor { get; }

        bool TryCreateCursorPositionPair (AxisType axisType, out IPositionPairWithDelta positionPair);

        bool TryCreateDataCursorPosition (AxisType axisType, out IPositionAccessor positionAccessor);

        DataComponent.IGpuDestination GpuDestination { get; }

        IReadOnlyValueProperty<UnitSystem> UnitSystem { get; }

        ITcgSection TcgSection { get; }

        /// <summary>
        /// Plain bool exposed next to the TcgSection object above.
        /// </summary>
        bool IsTCG { get; }
    }
}
