/*
 * Supplies a C-scan view with inspection, state machine, zoom and percentage settings, and a
 * reversal flag. It also covers patch axes, GPU destination, index and scan positions, encoding,
 * data area and unit system. Cursor pairs and data cursors are created directly.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Position;

namespace Minoza.Model.Layout.Scans
{
    internal interface ICScanConfiguration : IScanConfiguration
    {
        IInternalInspection Inspection { get; }
        IStateMachine StateMachine { get; }
        IValueProperty<bool> ZoomingModeStatus { get; }
        IValueProperty<double> PercentageMode { get; }
        IValueProperty<bool> IsCScanReversed { get; }
        IPatchAxisContainer PatchAxisContainer { get; }
        IGpuDestination GpuDestination { get; }
        /// <summary>
        /// Index and scan positions are both numeric properties.
        /// </summary>
        INumericProperty<double> IndexPosition { get; }
        INumericProperty<double> ScanPosition { get; }
        IEncoding Encoding { get; }
        IDataArea DataArea { get; }

        IReadOnlyValueProperty<UnitSystem> UnitSystem { get; }

        IPositionPairWithDelta CreateCursorPositionPair (AxisType axisType);

        IPositionAccessor CreateDataCursorPosition (AxisType axisType);
    }
}
