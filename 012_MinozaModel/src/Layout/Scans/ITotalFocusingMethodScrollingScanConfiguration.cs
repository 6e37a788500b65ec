/*
 * Supplies a scrolling TFM scan with inspection, state machine, zoom and percentage settings,
 * patch axes and specimen. It also gives direct cursor factories, GPU destination, index and scan
 * positions, weld solid and overlay with their toggles, and unit system.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.DataComponent;

namespace Minoza.Model.Layout.Scans
{
    internal interface ITotalFocusingMethodScrollingScanConfiguration : IScanConfiguration
    {
        IInternalInspection Inspection { get; }
        IStateMachine StateMachine { get; }
        IValueProperty<bool> ZoomingModeStatus { get; }
        IValueProperty<double> PercentageMode { get; }

        IPatchAxisContainer PatchAxisContainer { get; }
        IInternalSpecimen InternalSpecimen { get; }

        /// <summary>
        /// Returns the pair directly, and no failure result is declared.
        /// </summary>
        IPositionPairWithDelta CreateCursorPositionPair (AxisType axisType);

        IPositionAccessor CreateDataCursorPosition (AxisType axisType);
        IGpuDestination GpuDestination { get; }
        /// <summary>
        /// Index and scan positions are numeric properties, as in the C-scan configuration.
        /// </summary>
        INumericProperty<double> IndexPosition { get; }
        INumericProperty<double> ScanPosition { get; }
        ITransformableWeldSolid WeldSolid { get; }
        ICustomWeldOverlay CustomWeldOverlay { get; }
        IValueProperty<bool> ShowWeld { get; }
        IValueProperty<bool> ShowCenterLine { get; }
        IReadOnlyValueProperty<UnitSystem> UnitSystem { get; }
    }
}
