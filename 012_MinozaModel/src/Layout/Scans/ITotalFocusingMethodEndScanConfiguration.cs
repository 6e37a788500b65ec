/*
 * Supplies a TFM end scan with zoom state, weld solid and overlay, and toggles for weld, center
 * line and gates. It also covers specimen, cursor positions, inspection, direct cursor factories,
 * GPU destination, current state, state machine and unit system.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.Inspection;
using Minoza.DataComponent;

namespace Minoza.Model.Layout.Scans
{
    internal interface ITotalFocusingMethodEndScanConfiguration : IScanConfiguration
    {
        IValueProperty<bool> ZoomingModeStatus { get; }

        ITransformableWeldSolid WeldSolid { get; }
        ICustomWeldOverlay CustomWeldOverlay { get; }
        IValueProperty<bool> ShowWeld { get; }
        IValueProperty<bool> ShowCenterLine { get; }
        IValueProperty<bool> ShowGates { get; }

        IInternalSpecimen InternalSpecimen { get; }
        /// <summary>
        /// An ICursorPositions object, exposed in addition to the two cursor factories below.
        /// </summary>
        ICursorPositions CursorPositions { get; }
        IInternalInspection Inspection { get; }

        IPositionPairWithDelta CreateCursorPositionPair (AxisType axisType);

        IPositionAccessor CreateDataCursorPosition (AxisType axisType);
        IGpuDestination GpuDestination { get; }
        State CurrentState { get; }
        IStateMachine StateMachine { get; }
        IReadOnlyValueProperty<UnitSystem> UnitSystem { get; }
    }
}
