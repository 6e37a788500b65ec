/*
 * Exposes a global data area's scan and index extents shifted by this group's probe offsets, with
 * the index axis also shifted by an optional first-beam-to-zero offset. The constructor caches
 * both probe offsets in millimetres, builds six bounded values whose getters recompute from the
 * global axes, and builds three discrete axes: offset scan and offset index axes with a resolution
 * of 1, and a cell index axis using the global cell resolution. Change events from the global
 * axes, the global zero-offset flag and both probe offsets refresh the cached offset, resize the
 * matching axes and then notify the start and end values. Firing-context lookups by distance
 * convert positions to axis indices and delegate to the global area, and Dispose detaches every
 * handler and clears the shared references.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Diagnostic;

namespace Minoza.BusinessCore.DataArea
{
    /// <summary>
    /// The Group data area allows access to group data area properties.
    /// It applies in addition to the global data area the probe offset properties defined at group level.
    /// </summary>
    internal sealed class GroupDataArea : IDataArea, IDisposable
    {
        /// <summary>
        /// The global data area.
        /// </summary>
        private IDataAreaIndexResolutionSetter _globalDataArea;

        /// <summary>
        /// Probe scan offset unit converter.
        /// </summary>
        private readonly IUnitConverter<double> _probeScanOffsetConverter;

        /// <summary>
        /// Probe index offset unit converter.
        /// </summary>
        private readonly IUnitConverter<double> _probeIndexOffsetConverter;

        /// <summary>
        /// Offset scan axis (scan axis with offset).
        /// </summary>
        private readonly DiscreteAxis _offsetScanAxis;

        /// <summary>
        /// Offset index axis (index axis with offset).
        /// </summary>
        private readonly DiscreteAxis _offsetIndexAxis;

        /// <summary>
        /// Offset index axis with index cell resolution.
        /// </summary>
        private readonly DiscreteAxis _cellIndexAxis;

        /// <summary>
        /// Probe Scan offset in meter.
        /// </summary>
        private IObservableValue<double> _probeScanOffset;

        /// <summary>
        /// Probe Index offset in meter.
        /// </summary>
        private IObservableValue<double> _probeIndexOffset;

        /// <summary>
        /// Probe Scan offset in mm.
        /// </summary>
        private double _probeScanOffsetValue;

        /// <summary>
        /// Probe Index offset in mm.
        /// </summary>
        private double _probeIndexOffsetValue;

        /// <summary>
        /// Accessor to the group zero offset, optionally applied if active on the indexation axis.
        /// Zero offset is in meters.
        /// </summary>
        private readonly Func<double> _firstBeamToZeroOffsetAccessor;

        /// <inheritdoc />
        public IBoundedValue<double> ScanResolution => InternalScanResolution;

        /// <inheritdoc />
        public IBoundedValue<double> ScanStart => InternalScanStart;

        /// <inheritdoc />
        public IBoundedValue<double> ScanEnd => InternalScanEnd;

        /// <inheritdoc />
        public IBoundedValue<double> IndexStart => InternalIndexStart;

        /// <inheritdoc />
        public IBoundedValue<double> IndexEnd => InternalIndexEnd;

        /// <inheritdoc />
        public IBoundedValue<double> IndexResolution => InternalIndexResolution;

        /// <inheritdoc />
        public IObservableValue<double> IndexCellResolution => _globalDataArea.IndexCellResolution;

        /// <inheritdoc />
        public IObservableValue<bool> IsIndexStartReferencedToZero => _globalDataArea.IsIndexStartReferencedToZero;

        /// <inheritdoc />        
        public IReadOnlyDiscreteAxis ScanAxis => _offsetScanAxis;

        /// <inheritdoc />
        public IReadOnlyDiscreteAxis IndexAxis => _offsetIndexAxis;

        /// <summary>
        /// Read straight from the global area; this group applies no offset or rule of its own
        /// here.
        /// </summary>
        public bool IsIndexAxisMerged => _globalDataArea.IsIndexAxisMerged;

        /// <inheritdoc />
        public bool IsFirstBeamToZeroIndexOffsetActive
        {
            // The flag lives in the global area, so reading it here and in
            // GetFirstBeamToZeroOffset always gives the shared value.
            get => _globalDataArea.IsFirstBeamToZeroIndexOffsetActive;
            // Writing goes to the global area, so any other group area wrapping the same global
            // instance sees the new flag on its next index computation.
            set => _globalDataArea.IsFirstBeamToZeroIndexOffsetActive = value;
        }

        /// <summary>
        /// Backing bounded values in millimetres; their values come from getter delegates, so the
        /// handlers only need to raise notifications after the cached offsets and axes are updated.
        /// </summary>
        internal BoundedValue<double> InternalScanStart;
        internal BoundedValue<double> InternalScanEnd;
        internal BoundedValue<double> InternalScanResolution;
        internal BoundedValue<double> InternalIndexStart;
        internal BoundedValue<double> InternalIndexEnd;
        internal BoundedValue<double> InternalIndexResolution;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="globalDataArea">Global data area (configured with cell index resolution).</param>
        /// <param name="probeScanOffset">Probe scan offset in meters.</param>
        /// <param name="probeIndexOffset">Probe index offset in meters.</param>
        /// <param name="firstBeamToZeroOffsetAccessor">Group zero offset accessor.</param>
        public GroupDataArea(IDataAreaIndexResolutionSetter globalDataArea, IObservableValue<double> probeScanOffset, IObservableValue<double> probeIndexOffset, Func<double> firstBeamToZeroOffsetAccessor)
        {
            // Forwards warnings raised by the pooled bounded-value builder to the diagnostic
            // logger, tagged with the constructor name.
            void LogHandler(string message)
            {
                DiagnosticSingleton.Instance.Logger.LogWarning(message, ".ctor");
            }

            _globalDataArea = globalDataArea;
            _probeScanOffset = probeScanOffset;
            _probeIndexOffset = probeIndexOffset;
            _firstBeamToZeroOffsetAccessor = firstBeamToZeroOffsetAccessor;

            // One converter per offset, built from the unit the observable has at construction, so
            // the cached offsets end up in millimetres like the axes.
            _probeScanOffsetConverter = new UnitConverter<double>(UnitType.Millimeter, _probeScanOffset.Unit);
            _probeIndexOffsetConverter = new UnitConverter<double>(UnitType.Millimeter, _probeIndexOffset.Unit);

            // The cached offsets must be filled before the bounded values and axes below are
            // built, because GetScanStart and GetIndexStart add them; built earlier, the first
            // axis extents would lack the offsets.
            UpdateProbeScanOffsetValue();
            UpdateProbeIndexOffsetValue();

            // A single pooled builder serves all six values; CreateDoubleBoundedValue resets it
            // before each build so no settings leak from one value to the next.
            var doubleBoundedValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(LogHandler, ".ctor");
            InternalScanStart = CreateDoubleBoundedValue(doubleBoundedValueBuilder, GetScanStart, nameof(ScanStart));
            InternalScanEnd = CreateDoubleBoundedValue(doubleBoundedValueBuilder, GetScanEnd, nameof(ScanEnd));
            // Resolutions are taken unchanged from the global area because the probe offsets shift
            // the extents but do not scale them.
            InternalScanResolution = CreateDoubleBoundedValue(doubleBoundedValueBuilder, () => globalDataArea.ScanResolution.Value, nameof(ScanResolution));

            InternalIndexStart = CreateDoubleBoundedValue(doubleBoundedValueBuilder, GetIndexStart, nameof(IndexStart));
            InternalIndexEnd = CreateDoubleBoundedValue(doubleBoundedValueBuilder, GetIndexEnd, nameof(IndexEnd));
            InternalIndexResolution = CreateDoubleBoundedValue(doubleBoundedValueBuilder, () => globalDataArea.IndexResolution.Value, nameof(IndexResolution));

            // Computed once so both index axes start from the same extents.
            var indexStart = GetIndexStart();
            var indexEnd = GetIndexEnd();

            // Example: a global scan axis from 0 to 100 mm with a probe scan offset of 0.005 m (5
            // mm) yields an offset scan axis from 5 to 105 mm at resolution 1.
            _offsetScanAxis = DiscreteAxis.CreateStartEnd(UnitType.Millimeter, GetScanStart(), GetScanEnd(), 1);
            _offsetIndexAxis = DiscreteAxis.CreateStartEnd(UnitType.Millimeter, indexStart, indexEnd, 1);
            // A cell resolution approximately equal to zero is replaced by 1.0, so a global cell
            // resolution of 0 gives a cell axis with a 1 mm step over the same extents.
            var resolution = Comparison.AreApproximatelyEqual(0.0, IndexCellResolution.Value) ? 1.0 : IndexCellResolution.Value; // resolution need to be strictly positive.
            _cellIndexAxis = DiscreteAxis.CreateStartEnd(UnitType.Millimeter, indexStart, indexEnd, resolution);

            // Subscribing last ensures no handler runs before all axes and bounded values exist.
            Subscribe();
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before the bounded values are disposed so no late event tries
            // to notify a disposed value.
            UnSubscribe();
            InternalScanStart.Dispose();
            InternalScanEnd.Dispose();
            InternalScanResolution.Dispose();
            InternalIndexStart.Dispose();
            InternalIndexEnd.Dispose();
            InternalIndexResolution.Dispose();
        }

        /// <inheritdoc />
        public bool GetFiringContextFromPatchPosition(int scanPosition, int indexPosition, out int firingContext)
        {
            return _globalDataArea.GetFiringContextFromPatchPosition(scanPosition, indexPosition, out firingContext);
        }

        /// <inheritdoc />
        public bool GetFiringContextFromDistancePosition(double scanPosition, double indexPosition, UnitType unit, out int firingContext)
        {
            // Positions are converted to the bounded values' unit, millimetres, so they match the
            // axes built in the constructor.
            scanPosition = UnitUtils.Convert(scanPosition, unit, ScanStart.Unit);
            indexPosition = UnitUtils.Convert(indexPosition, unit, IndexStart.Unit);

            // The scan position maps through the resolution-1 offset scan axis, while the index
            // position maps through the cell index axis, so the index result counts cells rather
            // than millimetres before the global lookup.
            var scanIndex = ((IDiscreteToRealConverter)ScanAxis).ToInt(scanPosition);
            var indexCellIndex = _cellIndexAxis.ToInt(indexPosition);

            return _globalDataArea.GetFiringContextFromPatchPosition(scanIndex, indexCellIndex, out firingContext);
        }
        
        /// <summary>
        /// Re-compute the index axis (if needed) with the updated index axis and the actual group probe skew.
        /// </summary>
        internal void UpdateIndexAxisWithNewProbeSkew()
        {
            // The index axes are rebuilt only when the probe index offset is approximately zero;
            // any other offset leaves them unchanged. Passing null reuses the index handler, which
            // resizes both index axes and notifies IndexStart and IndexEnd.
            if (Comparison.AreApproximatelyEqual(0, _probeIndexOffset.Value))
            {
                OnIndexAxisChanged(null);
            }
        }   
        
        /// <summary>
        /// A method for cache new internal index size that are needed by multiple modules
        /// </summary>
        public double GetDataAreaIndexFormationSize()
        {
            // Delegates directly; the group's offsets do not change this size.
            return _globalDataArea.GetDataAreaIndexFormationSize();
        }

        /// <summary>
        /// Each value gets unlimited bounds, a live getter, millimetre units and a name prefixed
        /// with the class name for diagnostics.
        /// </summary>
        private static BoundedValue<double> CreateDoubleBoundedValue(BoundedValueBuilder<double> doubleBoundedValueBuilder, Func<double> valueGetter, string fieldName)
        {
            return doubleBoundedValueBuilder.Reset()
                .SetUnlimitedBoundary()
                .SetValue(valueGetter, true)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult(nameof(GroupDataArea) + "." + fieldName);
        }

        /// <summary>
        /// Reads the current offset in its own unit and stores it in millimetres for the start and
        /// end getters.
        /// </summary>
        private void UpdateProbeScanOffsetValue()
        {
            var probeScanOffsetValue = _probeScanOffset.Value;
            _probeScanOffsetValue = _probeScanOffsetConverter.Convert(probeScanOffsetValue);
        }

        private void UpdateProbeIndexOffsetValue()
        {
            var probeIndexOffsetValue = _probeIndexOffset.Value;
            _probeIndexOffsetValue = _probeIndexOffsetConverter.Convert(probeIndexOffsetValue);
        }

        /// <summary>
        /// Five subscriptions: both global axes, the global zero-offset flag and both probe
        /// offsets; UnSubscribe removes the same five.
        /// </summary>
        private void Subscribe()
        {
            _globalDataArea.ScanAxis.Changed += OnScanAxisChanged;
            _globalDataArea.IndexAxis.Changed += OnIndexAxisChanged;
            _globalDataArea.FirstBeamToZeroOffsetActiveChanged += OnFirstBeamToZeroOffsetActiveChanged;
            _probeScanOffset.ValueChanged += OnProbeScanOffsetValueChanged;
            _probeIndexOffset.ValueChanged += OnProbeIndexOffsetValueChanged;
        }

        /// <summary>
        /// References are cleared after each detach, so any later use of this instance, such as
        /// reading the start values, fails on the null references.
        /// </summary>
        private void UnSubscribe()
        {
            _globalDataArea.IndexAxis.Changed -= OnIndexAxisChanged;
            _globalDataArea.ScanAxis.Changed -= OnScanAxisChanged;
            _globalDataArea.FirstBeamToZeroOffsetActiveChanged -= OnFirstBeamToZeroOffsetActiveChanged;
            _globalDataArea = null;
            _probeScanOffset.ValueChanged -= OnProbeScanOffsetValueChanged;
            _probeScanOffset = null;
            _probeIndexOffset.ValueChanged -= OnProbeIndexOffsetValueChanged;
            _probeIndexOffset = null;
        }

        /// <summary>
        /// The zero-offset flag affects only index positions, so scan axes and values are left
        /// untouched.
        /// </summary>
        private void OnFirstBeamToZeroOffsetActiveChanged()
        {
            UpdateIndexOffsetAxis();

            InternalIndexStart.NotifyValuePropertyChanged();
            InternalIndexEnd.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The cache is refreshed before the axis resize and before notification, so listeners
        /// reading ScanStart or ScanAxis see the new offset.
        /// </summary>
        private void OnProbeScanOffsetValueChanged(object sender, EventArgs eventArgs)
        {
            UpdateProbeScanOffsetValue();
            UpdateScanOffsetAxis();
            
            InternalScanStart.NotifyValuePropertyChanged();
            InternalScanEnd.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The cached probe offset is unchanged here; only the global extents moved, so the axis is
        /// resized and values notified.
        /// </summary>
        private void OnScanAxisChanged(object parameter)
        {
            UpdateScanOffsetAxis();
            
            InternalScanStart.NotifyValuePropertyChanged();
            InternalScanEnd.NotifyValuePropertyChanged();
        }

        private void OnIndexAxisChanged(object parameter)
        {
            UpdateIndexOffsetAxis();

            InternalIndexStart.NotifyValuePropertyChanged();
            InternalIndexEnd.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Same order as the scan handler: refresh the cached offset, resize both index axes, then
        /// notify.
        /// </summary>
        private void OnProbeIndexOffsetValueChanged(object sender, EventArgs eventArgs)
        {
            UpdateProbeIndexOffsetValue();
            UpdateIndexOffsetAxis();

            InternalIndexStart.NotifyValuePropertyChanged();
            InternalIndexEnd.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Example: global scan start 10 mm plus a cached offset of 5 mm gives 15 mm.
        /// </summary>
        private double GetScanStart()
        {
            return _globalDataArea.ScanAxis.Start + _probeScanOffsetValue;
        }

        private double GetScanEnd()
        {
            return _globalDataArea.ScanAxis.End + _probeScanOffsetValue;
        }

        private void UpdateScanOffsetAxis()
        {
            // Only the extents change; the offset scan axis keeps its resolution of 1.
            _offsetScanAxis.ResizeEnd(GetScanStart(), GetScanEnd());
        }

        private double GetIndexStart()
        {
            // Three millimetre terms are summed. Example: global start 0 mm, probe index offset 2
            // mm, active zero offset 0.003 m (3 mm) gives 5 mm.
            return (_globalDataArea.IndexAxis.Start + _probeIndexOffsetValue + GetFirstBeamToZeroOffset());
        }

        private double GetIndexEnd()
        {
            return (_globalDataArea.IndexAxis.End + _probeIndexOffsetValue + GetFirstBeamToZeroOffset());
        }

        private void UpdateIndexOffsetAxis()
        {
            double start = GetIndexStart();
            double end = GetIndexEnd();

            _offsetIndexAxis.ResizeEnd(start, end);
            // The cell resolution is set before resizing so the cell axis is laid out with the
            // current global cell resolution, with zero again replaced by 1.0.
            _cellIndexAxis.Resolution = Comparison.AreApproximatelyEqual(0.0, IndexCellResolution.Value) ? 1.0 : IndexCellResolution.Value; // resolution need to be strictly positive.
            _cellIndexAxis.ResizeEnd(start, end);
        }

        private double GetFirstBeamToZeroOffset()
        {
            // When the flag is off the index axis carries only the probe offset.
            if (!_globalDataArea.IsFirstBeamToZeroIndexOffsetActive)
              return 0.0;

            // Accessor value is in m, return value in mm
            double groupFirstBeamToZeroOffset = _firstBeamToZeroOffsetAccessor() * 1e3;

            // The accessor is called on every computation, so the offset reflects the group's
            // current value rather than a cached one.
            return groupFirstBeamToZeroOffset;
        }
    }
}
