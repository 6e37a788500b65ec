/*
 * Drives an end-view display for total focusing method data: it builds index and depth display
 * axes from a specimen and computation zone, places measurement cursors, a column data cursor, a
 * gate, weld overlays and an uncalibrated-area mask on them, and routes the GPU pipeline output to
 * the scan's destination. BindToConfiguration must run first, since almost every other member
 * reads the configuration, the axes or the cursors it creates. UnbindConfiguration undoes that
 * binding. Mouse input reaches the cursors through coordinate conversion, which maps points onto
 * an arc for axial specimens. Raster index positions shift the axis, gate and cursors by an
 * encoder offset in meters.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Layout.Overlays.PolylineCursor;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Zoom;
using UncalibratedArea = Minoza.Model.Layout.Overlays.UncalibratedArea;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class TotalFocusingMethodEndScan : SurfaceScanBase, ITotalFocusingMethodEndScan, IConfigurableScan
    {
        /// <summary>
        /// Set by ConfigurePipeline and read only when the GPU destination is applied.
        /// </summary>
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private ITotalFocusingMethodEndScanConfiguration _currentScanConfiguration;
        private readonly WeldOverlayHelper _weldOverlayHelper = new WeldOverlayHelper();
        /// <summary>
        /// Gathers the cursor position pairs, the data cursor position and the event-subscription
        /// wrappers of one binding, so UnbindConfiguration can dispose them in one call.
        /// </summary>
        private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();
        /// <summary>
        /// Property triggers created on each binding; UnbindConfiguration disposes and clears them
        /// so a later binding starts with an empty list.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private readonly TfmEndScanGate _tfmEndScanGateA = new TfmEndScanGate();
        private readonly TfmEndScanDataCursor _tfmEndScanDataCursor = new TfmEndScanDataCursor();

        private TfmIndexVolumetricCursor _referenceIndexCursor;
        private TfmIndexVolumetricCursor _measureIndexCursor;
        private TfmDepthVolumetricCursor _referenceDepthCursor;
        private TfmDepthVolumetricCursor _measureDepthCursor;
        private readonly IPlaybackCommandManager _playbackCommandManager;

        /// <summary>
        /// Last raster index position received outside acquisition; OnStateChanged reports it to
        /// playback when analysis starts.
        /// </summary>
        private int _currentIndexPosition;
        private PropertyChangeActionTrigger _inspectionTypeChangeActionTrigger;

        private readonly UncalibratedArea _uncalibratedArea = new UncalibratedArea();

        public IWeldOverlay WeldOverlay => _weldOverlayHelper.WeldOverlay;
        public IValueProperty<bool> IsWeldOverlayVisible => _weldOverlayHelper.IsWeldOverlayVisible;
        public IValueProperty<bool> IsCenterLineVisible => _weldOverlayHelper.IsCenterLineVisible;
        public IGeometryOverlays GeometryOverlays => _uncalibratedArea;
        public IFormationPositionsProvider FormationPositionsProvider => TargetGroup?.BusinessGroup;
        public bool IsUsingPipeline => true;
        public IObservableReadOnlyList<ILineIndicator> Columns { get; } = new LocalObservableList<ILineIndicator>();
        /// <summary>
        /// Number of scan-axis entries in the bound inspection's data area, so it needs a bound
        /// configuration.
        /// </summary>
        public override int ScanDataCount => _currentScanConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanAxis.Count;
        public override PaletteType ActivePaletteType => GetActivePaletteType();
        public double IndexPositionInMillimeter { get; private set; }
        private readonly TfmEndScanAxis _tfmEndScanAxis = new TfmEndScanAxis();
        /// <summary>
        /// Position source for the column data cursor, created in InitializeColumnDataCursor and
        /// set to null on unbind; one-line inspections move the cursor by writing to it.
        /// </summary>
        private IPositionAccessor _volumetricIndexCursor;
        /// <summary>
        /// Computation zone captured at binding; its change event is subscribed through it and it
        /// is cleared on unbind.
        /// </summary>
        private ITotalFocusingMethodComputationZone _businessZone;

        internal TfmEndScanGate GateA => _tfmEndScanGateA;

        public TotalFocusingMethodEndScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand, IPlaybackCommandManager playbackCommandManager)
            : base(displayAxisFactory, cursorFactory, zoomCommand, playbackCommandManager)
        {
            // Gate and data cursor are registered as polyline cursors once, for the object's whole
            // lifetime, unlike the measurement cursors, which depend on a binding.
            AddPolylineCursor(_tfmEndScanGateA);
            AddPolylineCursor(_tfmEndScanDataCursor);
            _playbackCommandManager = playbackCommandManager;
        }

        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            // The configuration is read before anything else, because every later step, including
            // the weld overlay and the gates, reads from it.
            _currentScanConfiguration = CreateScanConfiguration<ITotalFocusingMethodEndScanConfiguration>(scanConfigurationFactory);
            _businessZone = GetBusinessComputationZone();

            if (_currentScanConfiguration.Inspection != null)
            {
                // Created only when an inspection exists; OnInspectionTypeChanged then resets the
                // encoder offset and cursor segments whenever the inspection type changes.
                _inspectionTypeChangeActionTrigger = PropertyChangeActionTriggerFactory
                    .CreateValueActionTrigger(_currentScanConfiguration.Inspection.Type, OnInspectionTypeChanged);
            }

            // Must precede the weld overlay binding below, which looks up the Index and Scan data
            // axes that this call adds.
            InitializeAxisAndCursors();
            CreatePaletteAxis(_currentScanConfiguration.PalettesState);

            var indexAxis = DisplayAxes.DataAxes[AxisType.Index].ReferenceAxis;
            var scanAxis = DisplayAxes.DataAxes[AxisType.Scan].ReferenceAxis;
            _weldOverlayHelper.BindToConfiguration(indexAxis.Start, indexAxis.Range, scanAxis, _currentScanConfiguration.WeldSolid,
                _currentScanConfiguration.CustomWeldOverlay, TargetGroup, _currentScanConfiguration.ShowWeld, _currentScanConfiguration.ShowCenterLine,
                _currentScanConfiguration.UnitSystem.Value);

            BindToConfiguration();

            // The state-change handler is attached on every binding, whatever the state, and
            // UnbindConfiguration detaches it; it acts only on entering analysis.
            _currentScanConfiguration.StateMachine.StateChanged += OnStateChanged;
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentScanConfiguration.ZoomingModeStatus, OnZoomingModeStatusChanged));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentScanConfiguration.ShowCursors, UpdateCursorsVisibility));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentScanConfiguration.ShowCursorValues, UpdateCursorLabelsVisibility));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentScanConfiguration.ShowGates, OnShowGatesChanged));

            // Each wrapper pairs a subscribe action with its matching unsubscribe on the group's
            // TFM events; adding them to _configurationBoundDisposables ties the unsubscribe to
            // UnbindConfiguration.
            var tfmModeChangedDisposable = new ScopeWrapper(() => { TargetGroup.BusinessTotalFocusingMethodGroup.TfmModeChanged += OnTfmModeChanged; },
                () => { TargetGroup.BusinessTotalFocusingMethodGroup.TfmModeChanged -= OnTfmModeChanged; });
            var onWhiteNoiseFilterChangedDisposable = new ScopeWrapper(
                () => { TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.OnWhiteNoiseFilterChanged += OnWhiteNoiseFilterChanged; },
                () => { TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.OnWhiteNoiseFilterChanged -= OnWhiteNoiseFilterChanged; });

            // Applies the filter's current state once at binding, since later changes arrive only
            // through OnWhiteNoiseFilterChanged.
            DisabledZoom(TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.IsEnabled,
                TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.Threshold);

            _configurationBoundDisposables.Add(tfmModeChangedDisposable);
            _configurationBoundDisposables.Add(onWhiteNoiseFilterChangedDisposable);

            // Pushes the current visibility values directly, so the cursors match the
            // configuration before any change notification arrives.
            UpdateCursorsVisibility(_currentScanConfiguration.ShowCursors.Value);
            UpdateCursorLabelsVisibility(_currentScanConfiguration.ShowCursorValues.Value);
            // Gates and the exclusion mask are bound after the axis, as both receive the zone and
            // specimen the axis was just bound to.
            InitializeGates();
            InitializeExclusionMask();
            // Subscribed last, so a zone change cannot reach the axis or data cursor before they
            // are bound.
            SubscribeToEvents();
        }

        private void OnWhiteNoiseFilterChanged(double value, bool isWhiteNoiseFilterEnabled)
        {
            // Filter events can arrive when no configuration has been bound; the handler then does
            // nothing.
            if (_currentScanConfiguration == null) return;

            // The palette axis is rebuilt first, so the zoom settings below are written to the
            // axis for the new filter state.
            CreatePaletteAxis(_currentScanConfiguration.PalettesState);
            RefreshPaletteZoomPanBindings();
            DisabledZoom(isWhiteNoiseFilterEnabled, value);
        }

        /// <summary>
        /// Does nothing unless the filter is enabled and a white-noise palette axis exists. Zooming
        /// is switched on only for the write of ZoomStart and off again afterwards, leaving the
        /// axis non-zoomable with its start set from the threshold; for example a threshold of 0.25
        /// gives a ZoomStart of 25.
        /// </summary>
        private void DisabledZoom(bool isWhiteNoiseFilterEnabled, double value)
        {
            if (isWhiteNoiseFilterEnabled && DisplayAxes.PaletteAxes.ContainsKey(PaletteType.TfmPciWhiteNoiseFiltering))
            {
                DisplayAxes.PaletteAxes[PaletteType.TfmPciWhiteNoiseFiltering].Zoom.IsZoomable = true;
                DisplayAxes.PaletteAxes[PaletteType.TfmPciWhiteNoiseFiltering].Zoom.ZoomStart.Value = value * 100;
                DisplayAxes.PaletteAxes[PaletteType.TfmPciWhiteNoiseFiltering].Zoom.IsZoomable = false;
            }
        }

        /// <summary>
        /// Guarded because the business zone can be null; the matching guard in
        /// UnsubscribeFromEvents keeps the pair symmetric.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_businessZone != null)
            {
                _businessZone.ComputationZoneChanged += OnComputationZoneChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_businessZone != null)
            {
                _businessZone.ComputationZoneChanged -= OnComputationZoneChanged;
            }
        }

        /// <summary>
        /// Refreshes the axis before the data cursor, which was bound with that axis in
        /// InitializeColumnDataCursor.
        /// </summary>
        private void OnComputationZoneChanged()
        {
            _tfmEndScanAxis.Update();
            _tfmEndScanDataCursor?.Update();
        }

        /// <summary>
        /// Ignored during acquisition; when no configuration is bound the pattern does not match
        /// and the update still runs. The index step count becomes millimeters for the display
        /// cursors and meters for the axis, gate and data cursor; for example 12 steps at a 0.5 mm
        /// index cell resolution give 6 mm and 0.006 m.
        /// </summary>
        public void UpdateRasterPositionAtIndex(int indexPosition)
        {
            if (_currentScanConfiguration is { CurrentState: State.Acquisition }) return;

            _currentIndexPosition = indexPosition;
            var positionInMm = ConvertIndexPositionToMillimeter(indexPosition);
            IndexPositionInMillimeter = positionInMm;
            var positionInMeter = positionInMm / 1000.0;

            _tfmEndScanAxis.SetEncoderIndexOffsetInMeter(positionInMeter);
            _measureDepthCursor?.UpdateRasterPositionAtIndex(positionInMm);
            _referenceDepthCursor?.UpdateRasterPositionAtIndex(positionInMm);
            _tfmEndScanGateA.SetEncoderIndexOffsetInMeter(positionInMeter);
            _tfmEndScanDataCursor.Update(positionInMeter);
        }

        /// <summary>
        /// Multiplies the step count by the business group's index cell resolution, so the result
        /// is in that resolution's unit, used here as millimeters.
        /// </summary>
        private double ConvertIndexPositionToMillimeter(int indexPosition)
        {
            return indexPosition * TargetGroup.BusinessGroup.DataArea.IndexCellResolution.Value;
        }

        /// <summary>
        /// Acts only on entering analysis. The reported position is the last one accepted by
        /// UpdateRasterPositionAtIndex, which ignores positions during acquisition.
        /// </summary>
        private void OnStateChanged()
        {
            if (_currentScanConfiguration.StateMachine.CurrentState == State.Analysis)
                _playbackCommandManager.OnCurrentContextChanged((int)TargetGroup.ID, (uint)_currentIndexPosition);
        }

        /// <summary>
        /// Releases the objects owned for the whole lifetime, whether bound or not, then lets the
        /// base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
                _inspectionTypeChangeActionTrigger?.Dispose();
                _weldOverlayHelper?.Dispose();
                _tfmEndScanGateA.Dispose();
                _tfmEndScanDataCursor.Dispose();
                _uncalibratedArea.Dispose();
                _tfmEndScanAxis.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void UnbindConfiguration()
        {
            // Everything attached in BindToConfiguration is released here, so the same instance
            // can be bound again to another configuration.
            UnsubscribeFromEvents();
            _observers.ForEach(observer => observer.Dispose());
            _observers.Clear();

            _inspectionTypeChangeActionTrigger?.Dispose();
            // Disposes the event wrappers and the cursor position sources added during binding,
            // which detaches the TFM mode and white-noise handlers.
            _configurationBoundDisposables.Dispose();
            _referenceIndexCursor?.Dispose();
            _measureIndexCursor?.Dispose();
            _referenceDepthCursor?.Dispose();
            _measureDepthCursor?.Dispose();
            _weldOverlayHelper?.UnbindConfiguration();
            _tfmEndScanGateA.UnbindFromConfiguration();
            _tfmEndScanDataCursor.UnbindFromConfiguration();
            _uncalibratedArea.UnbindFromConfiguration();
            _tfmEndScanAxis.UnbindFromConfiguration();
            // Clearing these makes a stale zone or position source unusable until the next binding
            // sets them again.
            _volumetricIndexCursor = null;
            _businessZone = null;

            // Axes and cursors are removed after the elements drawn on them have been unbound.
            DisplayAxes.ClearAndDisposeElements();
            ClearAndDisposeCursors();
            Zoom.UnlinkAll();

            // Detached whatever the state, as BindToConfiguration attached it.
            _currentScanConfiguration.StateMachine.StateChanged -= OnStateChanged;

            base.UnbindConfiguration();
        }

        /// <summary>
        /// Throws on a null configurator; otherwise the configurator is kept and the GPU
        /// destination is applied at once, so a configuration must already be bound.
        /// </summary>
        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            _businessPipelineConfigurator = pipelineConfigurator ?? throw new ArgumentNullException(nameof(pipelineConfigurator));
            ConfigurePipelineToGpu();
        }

        public void OnPixelSizeChanged()
        {
        }

        public void OnPalettesChanged()
        {
            UpdatePaletteAxisModelPaletteBinding();
            RefreshPaletteZoomPanBindings();
        }

        private void ConfigurePipelineToGpu()
        {
            // Selects the end-scan data configurator by a fixed key and the target group's ID.
            var scanPipelineConfigurator = _businessPipelineConfigurator.TotalFocusingMethodEndScanData[20u, TargetGroup.ID];
            ConfigurePipeline(scanPipelineConfigurator);
        }

        private void ConfigurePipeline(ITotalFocusingMethodEndScanDataConfigurator scanPipelineConfigurator)
        {
            scanPipelineConfigurator.SetGpuDestination(_currentScanConfiguration.GpuDestination);
        }

        /// <summary>
        /// Only the Index and Scan axes are used; the Scan axis carries depth in this view.
        /// </summary>
        public override bool IsUsing(AxisType type)
        {
            return type is AxisType.Index or AxisType.Scan;
        }

        /// <summary>
        /// Only drags on the Index axis move the data cursor, and points that cannot be converted
        /// are dropped. Raster inspections move the inspection's index position; other types move
        /// the volumetric index cursor, which feeds the end-scan data cursor.
        /// </summary>
        protected override void MoveDataCursor(IDisplayAxis axis, System.Windows.Point pointPosition)
        {
            if (axis.ReferenceAxis.Type != AxisType.Index) return;
            if (GetConvertedPointPosition(pointPosition) is not { } convertedPointPosition) return;

            var position = ChoosePositionFromAxisOrientation(axis.Orientation, convertedPointPosition);

            if (_currentScanConfiguration.Inspection.Type.Value == InspectionType.Raster)
            {
                MoveRasterScanDataCursor(position);
                return;
            }

            MoveOneLineScanDataCursor(position);
        }

        private void MoveOneLineScanDataCursor(double position)
        {
            _volumetricIndexCursor.Position.Value = position;
        }

        /// <summary>
        /// The inspection's index position is changed only in analysis, so raster drags during
        /// acquisition have no effect.
        /// </summary>
        private void MoveRasterScanDataCursor(double position)
        {
            if (_currentScanConfiguration.CurrentState != State.Analysis) return;
            _currentScanConfiguration.Inspection.IndexPosition.Value = position;
        }

        /// <summary>
        /// The null check on the reference index cursor covers bindings where no cursor positions
        /// were created; the other three are then expected to exist as well.
        /// </summary>
        protected override void UpdateCursorsVisibility(bool showCursors)
        {
            base.UpdateCursorsVisibility(showCursors);
            if (_referenceIndexCursor == null) return;
            _referenceIndexCursor.TwoDimensionalCursor.IsVisible.Value = showCursors;
            _measureIndexCursor.TwoDimensionalCursor.IsVisible.Value = showCursors;
            _referenceDepthCursor.TwoDimensionalCursor.IsVisible.Value = showCursors;
            _measureDepthCursor.TwoDimensionalCursor.IsVisible.Value = showCursors;
        }

        /// <summary>
        /// Zone taken from the public formation settings and handed to the measurement cursors,
        /// unlike GetBusinessComputationZone, which reads the internal formation.
        /// </summary>
        private IComputationZone GetComputationZone() =>
            TargetGroup.FormationSettings.TotalFocusingMethod.Value?.ComputationZone;

        private void OnZoomingModeStatusChanged(bool zoomingModeStatus)
        {
            Zoom.IsZoomingModeEnabled.Value = zoomingModeStatus;
        }

        /// <summary>
        /// A TFM mode change can switch the active palette, so the palette axis and its zoom and
        /// pan links are rebuilt.
        /// </summary>
        private void OnTfmModeChanged()
        {
            CreatePaletteAxis(_currentScanConfiguration.PalettesState);
            RefreshPaletteZoomPanBindings();
        }

        private void InitializeAxisAndCursors()
        {
            var computationZone = GetComputationZone();
            // The axis is bound before the display axes are added, because their start and range
            // come from it.
            _tfmEndScanAxis.BindToConfiguration(
                _currentScanConfiguration.InternalSpecimen.BusinessSpecimen.Value,
                TargetGroup.BusinessTotalFocusingMethodGroup.ComputationZone,
                _currentScanConfiguration.UnitSystem);

            // The Scan display axis is built from the vertical extent, so it serves as the depth
            // axis for the cursors.
            var indexAxis = AddDataDisplayAxis(AxisType.Index, _tfmEndScanAxis.HorizontalStart, _tfmEndScanAxis.HorizontalRange);
            var depthAxis = AddDataDisplayAxis(AxisType.Scan, _tfmEndScanAxis.VerticalStart, _tfmEndScanAxis.VerticalRange);

            InitializeIndexMeasurementCursors(indexAxis, depthAxis, computationZone);
            InitializeDepthMeasurementCursors(indexAxis, depthAxis, computationZone);
            InitializeColumnDataCursor();
            Zoom.IsZoomingModeEnabled.Value = _currentScanConfiguration.ZoomingModeStatus.Value;
        }

        /// <summary>
        /// Returns without cursors when the configuration supplies no index position pair. On the
        /// first binding each cursor is created and added as a two-dimensional cursor; on later
        /// bindings the existing instance is updated with the new axes, positions and zone.
        /// </summary>
        private void InitializeIndexMeasurementCursors(IDisplayAxis indexAxis, IDisplayAxis depthAxis, IComputationZone computationZone)
        {
            var cursorPositions = _currentScanConfiguration.CreateCursorPositionPair(AxisType.Index);
            if (cursorPositions == null) return;
            _configurationBoundDisposables.Add(cursorPositions);

            if (_referenceIndexCursor == null)
            {
                _referenceIndexCursor = new TfmIndexVolumetricCursor(indexAxis, depthAxis, cursorPositions.Reference, computationZone, 
                    _currentScanConfiguration.InternalSpecimen, CursorUsage.Reference, UltrasoundColors.ReferenceCursorColor, AxisType.Index);
                AddTwoDimensionalCursor(_referenceIndexCursor.TwoDimensionalCursor);
            }
            else _referenceIndexCursor.Update(indexAxis, depthAxis, cursorPositions.Reference, computationZone);

            if (_measureIndexCursor == null)
            {
                _measureIndexCursor = new TfmIndexVolumetricCursor(indexAxis, depthAxis, cursorPositions.Measure, computationZone,
                    _currentScanConfiguration.InternalSpecimen, CursorUsage.Measure, UltrasoundColors.MeasureCursorColor, AxisType.Index);
                AddTwoDimensionalCursor(_measureIndexCursor.TwoDimensionalCursor);
            }
            else _measureIndexCursor.Update(indexAxis, depthAxis, cursorPositions.Measure, computationZone);
        }

        /// <summary>
        /// Mirrors the index cursor setup with the Scan axis as the position source, giving the
        /// depth reference and measure cursors.
        /// </summary>
        private void InitializeDepthMeasurementCursors(IDisplayAxis indexAxis, IDisplayAxis depthAxis, IComputationZone computationZone)
        {
            var cursorPositions = _currentScanConfiguration.CreateCursorPositionPair(AxisType.Scan);
            if (cursorPositions == null) return;
            _configurationBoundDisposables.Add(cursorPositions);

            if (_referenceDepthCursor == null)
            {
                _referenceDepthCursor = new TfmDepthVolumetricCursor(indexAxis, depthAxis, cursorPositions.Reference, computationZone,
                    _currentScanConfiguration.InternalSpecimen, CursorUsage.Reference, UltrasoundColors.ReferenceCursorColor, AxisType.Scan);
                AddTwoDimensionalCursor(_referenceDepthCursor.TwoDimensionalCursor);
            }

            else _referenceDepthCursor.Update(indexAxis, depthAxis, cursorPositions.Reference, computationZone);

            if (_measureDepthCursor == null)
            {
                _measureDepthCursor = new TfmDepthVolumetricCursor(indexAxis, depthAxis, cursorPositions.Measure, computationZone,
                    _currentScanConfiguration.InternalSpecimen, CursorUsage.Measure, UltrasoundColors.MeasureCursorColor, AxisType.Scan);
                AddTwoDimensionalCursor(_measureDepthCursor.TwoDimensionalCursor);
            }
            else _measureDepthCursor.Update(indexAxis, depthAxis, cursorPositions.Measure, computationZone);
        }

        /// <summary>
        /// Skipped when the configuration has no index data cursor position.
        /// </summary>
        private void InitializeColumnDataCursor()
        {
            _volumetricIndexCursor = _currentScanConfiguration.CreateDataCursorPosition(AxisType.Index); 
            if (_volumetricIndexCursor == null) 
                return;
            _configurationBoundDisposables.Add(_volumetricIndexCursor);
            var computationZoneLocation = GetBusinessComputationZone();
            var specimen = _currentScanConfiguration.InternalSpecimen.BusinessSpecimen.Value;
            // Uses the group's first index data position, so that list must hold at least one
            // entry.
            var indexPositionOnBusiness = TargetGroup.PositionList.GetPositions(AxisType.Index, PositionType.Data)[0];
            _tfmEndScanDataCursor.BindToConfiguration(_volumetricIndexCursor.Position, indexPositionOnBusiness, specimen,
                computationZoneLocation, _tfmEndScanAxis);
        }

        /// <summary>
        /// After the base class moves its cursors, the converted X goes to the index cursor and Y
        /// to the depth cursor of the requested usage; other usages are ignored.
        /// </summary>
        public override void MoveAllCursorsAt(CursorUsage usage, System.Windows.Point pointPosition)
        {
            base.MoveAllCursorsAt(usage, pointPosition);
            if (GetConvertedPointPosition(pointPosition) is not { } convertedPointPosition) return;

            if (usage == CursorUsage.Reference)
            {
                _referenceIndexCursor.MoveCursor(convertedPointPosition.X);
                _referenceDepthCursor.MoveCursor(convertedPointPosition.Y);
                return;
            }

            if (usage == CursorUsage.Measure)
            {
                _measureIndexCursor.MoveCursor(convertedPointPosition.X);
                _measureDepthCursor.MoveCursor(convertedPointPosition.Y);
            }
        }

        /// <summary>
        /// Cursors sourced from the Scan axis take the converted Y, all others the converted X; a
        /// cursor without a value, or a point that cannot be converted, is ignored.
        /// </summary>
        public override void MoveCursorAt(ITwoDimensionalCursorInteraction cursor, System.Windows.Point pointPosition)
        {
            if (cursor.Value == null) return;
            if (GetConvertedPointPosition(pointPosition) is not { } convertedPointPosition) return;

            cursor.Value.Value = cursor.PositionSourceAxisType == AxisType.Scan
                ? convertedPointPosition.Y
                : convertedPointPosition.X;
        }

        /// <summary>
        /// Resets the encoder offset to zero so the axis is no longer shifted by a previous raster
        /// position, then recomputes the data cursor and the segments of all four measurement
        /// cursors.
        /// </summary>
        private void OnInspectionTypeChanged(InspectionType type)
        {
            _tfmEndScanAxis.SetEncoderIndexOffsetInMeter(0d);
            _tfmEndScanDataCursor.Update();
            _measureIndexCursor.UpdateSegments();
            _referenceIndexCursor.UpdateSegments();
            _measureDepthCursor.UpdateSegments();
            _referenceDepthCursor.UpdateSegments();
        }

        /// <summary>
        /// Axial specimens need their screen points mapped onto the curved surface; other specimens
        /// use the point unchanged.
        /// </summary>
        private System.Windows.Point? GetConvertedPointPosition(System.Windows.Point pointPosition)
        {
            return _currentScanConfiguration.InternalSpecimen.IsAxial() ? GetConvertedPointPositionAxial(pointPosition) : pointPosition;
        }

        /// <summary>
        /// Returns null when the specimen gives no outside diameter, which makes callers drop the
        /// point. The result holds the index position in X and the depth in Y.
        /// </summary>
        private System.Windows.Point? GetConvertedPointPositionAxial(System.Windows.Point pointPosition)
        {
            if (_currentScanConfiguration.InternalSpecimen.GetOutsideDiameter() is not { } radius) return null;
            var depthPosition = AxialUtils.GetDepthAtPosition(pointPosition.X, pointPosition.Y, 0, radius, radius);
            var indexPosition = GetIndexPosition(pointPosition.X, pointPosition.Y, radius);
            return new System.Windows.Point(indexPosition, depthPosition);
        }

        /// <summary>
        /// Adds a quarter turn to the angle of the point and passes it, with the radius, to the
        /// arc-length conversion, giving the index position along the circumference.
        /// </summary>
        private static double GetIndexPosition(double positionX, double positionY, double radius)
        {
            var indexPosition = AxialUtils.GetAngleInRadiansAtPosition(positionX, positionY, 0, radius);
            indexPosition += Math.PI / 2;
            return AxialUtils.GetArcLengthFromAngleInRadians(radius, indexPosition);
        }

        private ITotalFocusingMethodComputationZone GetBusinessComputationZone() =>
            TargetGroup.InternalFormationSettings.InternalTfmFormation.Value.SourceComputationZone;

        /// <summary>
        /// The gate receives the state at binding time together with the zone, specimen and the
        /// already bound axis.
        /// </summary>
        private void InitializeGates()
        {
            var tfmFormation = TargetGroup.FormationSettings.TotalFocusingMethod.Value;
            var businessComputationZone = GetBusinessComputationZone();
            var businessSpecimen = _currentScanConfiguration.InternalSpecimen.BusinessSpecimen.Value;
            var currentState = _currentScanConfiguration.CurrentState;
            _tfmEndScanGateA.BindToConfiguration(tfmFormation.GateA, businessComputationZone, businessSpecimen, currentState, _tfmEndScanAxis);
        }

        /// <summary>
        /// The mask is bound with the group's time-corrected gain calibration flag and the
        /// formation's uncalibrated area, in the current state.
        /// </summary>
        private void InitializeExclusionMask()
        {
            var isTimeGainCalibrated = TargetGroup.BusinessGroup.CalibrationState.TimeCorrectedGainCalibrated;
            var businessSpecimen = _currentScanConfiguration.InternalSpecimen.BusinessSpecimen.Value;
            var uncalibratedArea = TargetGroup.FormationSettings.TotalFocusingMethod.Value.UncalibratedArea;
            var businessComputationZone = GetBusinessComputationZone();
            _uncalibratedArea.BindToConfiguration(_currentScanConfiguration.CurrentState, isTimeGainCalibrated, businessSpecimen,
                uncalibratedArea, businessComputationZone);
        }

        private void OnShowGatesChanged(bool showGates)
        {
            _tfmEndScanGateA.UpdateShowGates(showGates);
        }

        /// <summary>
        /// In phase coherence mode the white-noise palette is chosen when the filter is enabled and
        /// the phase coherence palette when it is not; any other mode uses the amplitude palette.
        /// </summary>
        private PaletteType GetActivePaletteType()
        {
            if (TargetGroup.TfmMode == TfmMode.Pci)
            {
                if (!TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.IsEnabled)
                    return PaletteType.TfmPhaseCoherence;

                return PaletteType.TfmPciWhiteNoiseFiltering;
            }

            return PaletteType.TFMAmplitude;
        }
    }
}
