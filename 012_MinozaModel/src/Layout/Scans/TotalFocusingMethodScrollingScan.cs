/*
 * Shows a scrolling total-focusing-method scan, in side or top projection, on a scan axis and a
 * vertical axis. It manages data cursors, palette axes and a weld overlay for that scan, and
 * points the group's GPU scan output at the bound configuration. BindToConfiguration must run
 * before anything else: it builds the axes, then the cursors and the synchronizer that depend on
 * them, then wires handlers. Most of those handlers are removed through one disposable composite
 * that UnbindConfiguration disposes. Later changes to inspection type, TFM mode, white-noise
 * filter, computation zone or scan position rebuild the vertical axis, rebuild the palette axis,
 * re-synchronize the axes or move the zoom window.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net;
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Generic;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Extensions;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Zoom;
using DataCursor = Minoza.Model.Layout.Overlays.Cursors.DataCursor;

namespace Minoza.Model.Layout.Scans
{
    internal abstract class TotalFocusingMethodScrollingScan : SurfaceScanBase, ITotalFocusingMethodScrollingScan, IConfigurableScan
    {
        public TotalFocusingMethodProjectionType ProjectionType { get; }

        public event Action DataSourceChanged;

        public ITwoDimensionalCursor DataCursor => _scanDataCursor.TwoDimensionalCursor;

        public IWeldOverlay WeldOverlay => _weldOverlayHelper.WeldOverlay;

        public IValueProperty<bool> IsWeldOverlayVisible => _weldOverlayHelper.IsWeldOverlayVisible;

        public bool InAnalysisState { get; private set; }

        public bool IsUsingPipeline => true;

        public override int ScanDataCount => CurrentScanConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanAxis.Count;

        /// <summary>
        /// Delay-and-sum mode always uses the amplitude palette. Any other mode uses phase
        /// coherence, or the PCI white-noise palette while that filter is enabled.
        /// </summary>
        public override PaletteType ActivePaletteType
        {
            get
            {
                if (TargetGroup.TfmMode != TfmMode.DelayAndSum)
                {
                    if (!TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.IsEnabled)
                    {
                        return PaletteType.TfmPhaseCoherence;
                    }
                    else
                    {
                        return PaletteType.TfmPciWhiteNoiseFiltering;
                    }
                }
                else
                {
                    return PaletteType.TFMAmplitude;
                }
            }
        }

        public TfmDataSource DataSource { get; private set; }

        protected ITotalFocusingMethodScrollingScanConfiguration CurrentScanConfiguration { get; private set; }

        /// <summary>
        /// Holds everything tied to one binding: value triggers, handler-removal wrappers, numeric
        /// axis properties and cursor position pairs. UnbindConfiguration disposes all of it at
        /// once.
        /// </summary>
        private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();

        /// <summary>
        /// Created once per instance. BindToConfiguration binds it again each time the vertical
        /// axis is rebuilt, and computation-zone changes call Update on it.
        /// </summary>
        private readonly TotalFocusingMethodAxisSynchronizer _totalFocusingMethodAxisSynchronizer = new TotalFocusingMethodAxisSynchronizer(false);

        private readonly WeldOverlayHelper _weldOverlayHelper = new WeldOverlayHelper();

        /// <summary>
        /// Starts as the subclass's GetVerticalAxisType result. InitializeVerticalAxis overwrites
        /// it with Index for a raster inspection in top projection.
        /// </summary>
        private AxisType _verticalAxisType;
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private PatchDataCursor _scanDataCursor;
        /// <summary>
        /// At most one of _indexDataCursor and _dataCursor is kept: InitializeVerticalDataCursor
        /// sets the other to null. Side projection creates neither.
        /// </summary>
        private PatchDataCursor _indexDataCursor;
        private DataCursor _dataCursor;
        private IInternalAxis _scanAxis;
        private ITotalFocusingMethodComputationZone _businessZone;

        private bool IsTopProjection => ProjectionType == TotalFocusingMethodProjectionType.Top;

        private bool IsRaster => CurrentScanConfiguration.Inspection.Type.Value == InspectionType.Raster;

        private bool IsRasterTop => IsTopProjection && IsRaster;

        protected TotalFocusingMethodScrollingScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, TotalFocusingMethodProjectionType projectionType,
            IZoomCommand zoomCommand)
            : base(displayAxisFactory, cursorFactory, zoomCommand, null)
        {
            // End projection is rejected here, so ProjectionType is only ever Side or Top.
            if (projectionType == TotalFocusingMethodProjectionType.End)
            {
                throw new InvalidOperationException($"Use {nameof(TotalFocusingMethodEndScan)} for end/unbuffered projection.");
            }

            ProjectionType = projectionType;
        }

        protected abstract AxisType GetVerticalAxisType();

        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            if (scanConfigurationFactory == null)
                throw new ArgumentNullException(nameof(scanConfigurationFactory));

            CurrentScanConfiguration = CreateScanConfiguration<ITotalFocusingMethodScrollingScanConfiguration>(scanConfigurationFactory);

            // ScanPosition may be null. UnbindConfiguration performs the same check before
            // detaching this handler.
            if (CurrentScanConfiguration.ScanPosition != null)
            {
                CurrentScanConfiguration.ScanPosition.PropertyChanged += OnScanPositionPropertyChanged;
            }

            // This may be replaced during InitializeAxisAndCursors, so everything after that call
            // reads the final vertical axis type.
            _verticalAxisType = GetVerticalAxisType();
            _businessZone = GetBusinessComputationZone();

            InitializeDataSource();

            // The axes must exist before the next steps. UpdateAxisSynchronizer throws if the
            // vertical data axis is missing, and both cursor initializers look axes up in
            // DisplayAxes.DataAxes.
            InitializeAxisAndCursors();
            UpdateAxisSynchronizer();
            InitializeHorizontalDataCursor();

            IAxis dataAxis = DisplayAxes.DataAxes[_verticalAxisType].ReferenceAxis;
            InitializeVerticalDataCursor(_scanAxis, dataAxis);

            CreatePaletteAxis(CurrentScanConfiguration.PalettesState);

            // The overlay spans the scan axis horizontally and the current vertical data axis
            // vertically.
            _weldOverlayHelper.BindToConfiguration(horizontalAxisStart: _scanAxis.Start, horizontalAxisRange: _scanAxis.Range, dataAxis,
                CurrentScanConfiguration.WeldSolid,CurrentScanConfiguration.CustomWeldOverlay, TargetGroup,
                CurrentScanConfiguration.ShowWeld, CurrentScanConfiguration.ShowCenterLine, CurrentScanConfiguration.UnitSystem.Value);

            // The base class is bound only after axes, cursors and the palette axis have been
            // built.
            base.BindToConfiguration();

            _configurationBoundDisposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(CurrentScanConfiguration.ZoomingModeStatus,
                OnZoomingModeStatusChanged));
            _configurationBoundDisposables.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(CurrentScanConfiguration.ShowCursors, UpdateCursorsVisibility));
            _configurationBoundDisposables.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(CurrentScanConfiguration.ShowCursorValues, UpdateCursorLabelsVisibility));
            _configurationBoundDisposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(CurrentScanConfiguration.Inspection.Type,
                OnInspectionTypeChanged));
            
            // Each wrapper pairs a subscription with its removal, so disposing the composite in
            // UnbindConfiguration detaches these handlers from the business TFM group.
            var tfmModeDisposable = new ScopeWrapper(
                enterScope: () => TargetGroup.BusinessTotalFocusingMethodGroup.TfmModeChanged += OnTfmModeChanged,
                exitScope: () => TargetGroup.BusinessTotalFocusingMethodGroup.TfmModeChanged -= OnTfmModeChanged);

            var whiteNoiseFilterDisposable = new ScopeWrapper(
               enterScope: () => TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.OnWhiteNoiseFilterChanged += OnWhiteNoiseFilterChanged,
               exitScope: () => TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.OnWhiteNoiseFilterChanged -= OnWhiteNoiseFilterChanged);
                                                                          
            // Applies the filter threshold that is current at bind time; later threshold changes
            // arrive through OnWhiteNoiseFilterChanged.
            DisabledZoom(TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.IsEnabled, TargetGroup.BusinessTotalFocusingMethodGroup.PciWhiteNoiseFilter.Threshold);

            _configurationBoundDisposables.Add(tfmModeDisposable);
            _configurationBoundDisposables.Add(whiteNoiseFilterDisposable);


            // Applies the current visibility settings directly, so the cursors do not rely on a
            // later change to be shown or hidden correctly.
            UpdateCursorsVisibility(CurrentScanConfiguration.ShowCursors.Value);
            UpdateCursorLabelsVisibility(CurrentScanConfiguration.ShowCursorValues.Value);
            // This handler is not in the composite; UnbindConfiguration removes it explicitly.
            CurrentScanConfiguration.StateMachine.StateChanged += OnStateMachineChanged;
            UpdateInAnalysisState();
            SubscribeToEvents();

        }

        public void OnPixelSizeChanged()
        {
        }

        /// <summary>
        /// Rebinds the palette axis to the model palette and then refreshes its zoom and pan links.
        /// </summary>
        public void OnPalettesChanged()
        {
            UpdatePaletteAxisModelPaletteBinding();
            RefreshPaletteZoomPanBindings();
        }


        /// <summary>
        /// Does nothing once the configuration is unbound. Otherwise it rebuilds the palette axis,
        /// because ActivePaletteType switches between phase coherence and PCI white-noise filtering
        /// with the filter state.
        /// </summary>
        private void OnWhiteNoiseFilterChanged(double value, bool isWhiteNoiseFilterEnabled)
        {
            if(CurrentScanConfiguration == null) return;
            CreatePaletteAxis(CurrentScanConfiguration.PalettesState);
            RefreshPaletteZoomPanBindings();
            DisabledZoom(isWhiteNoiseFilterEnabled, value);
        }

        /// <summary>
        /// Pins the white-noise palette axis zoom start to the threshold scaled by 100. For
        /// example, a threshold of 0.35 gives a zoom start of 35. Zoom is enabled only for the
        /// write and then disabled again, so the axis is left non-zoomable. Nothing changes when
        /// the filter is off or that palette axis does not exist.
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
        /// _businessZone is captured at bind time, so this method and UnsubscribeFromEvents act on
        /// the same instance.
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
        /// A change to the computation zone moves the TFM image extent, so the synchronizer
        /// recomputes the axes it drives.
        /// </summary>
        private void OnComputationZoneChanged()
        {
            _totalFocusingMethodAxisSynchronizer?.Update();
        }

        private ITotalFocusingMethodComputationZone GetBusinessComputationZone()
        {
            return TargetGroup.InternalFormationSettings.InternalTfmFormation.Value.SourceComputationZone;
        }

        /// <summary>
        /// An existing cursor is updated in place rather than replaced. In either case it is
        /// registered again as a two-dimensional cursor, because InitializeDataCursors clears those
        /// first.
        /// </summary>
        private void InitializeDataCursor(IAxis scanAxis, IAxis verticalAxis)
        {
            IPositionAccessor verticalAxisPositionAccessor = CurrentScanConfiguration.CreateDataCursorPosition(AxisType.Index);
            if (_dataCursor == null)
            {
                _dataCursor = new DataCursor(scanAxis, verticalAxis, Orientation.Vertical,
                    verticalAxisPositionAccessor.Position, verticalAxis, AxisType.Index);
            }
            else
            {
                _dataCursor.Update(scanAxis, verticalAxis, verticalAxisPositionAccessor.Position, verticalAxis, AxisType.Index);
            }

            AddTwoDimensionalCursor(_dataCursor.TwoDimensionalCursor);
        }

        /// <summary>
        /// Side projection has no vertical data cursor. An Index vertical axis gets a patch cursor
        /// tied to the group's index cursor; any other axis gets a plain data cursor. The unused
        /// cursor field is then cleared so MoveDataCursor cannot reach a stale one.
        /// </summary>
        private void InitializeVerticalDataCursor(IAxis scanAxis, IAxis verticalAxis)
        {
            if(ProjectionType == TotalFocusingMethodProjectionType.Side) return;

            if (_verticalAxisType == AxisType.Index)
            {
                InitializeIndexDataCursor(scanAxis, verticalAxis);
                _dataCursor = null;
            }
            else
            {
                InitializeDataCursor(scanAxis, verticalAxis);
                _indexDataCursor = null;
            }
        }

        /// <summary>
        /// The cursor position is the target group's IndexDataCursor position, so moving this
        /// cursor writes into that group property.
        /// </summary>
        private void InitializeIndexDataCursor(IAxis scanAxis, IAxis verticalAxis)
        {
            INumericProperty<double> indexProperty = TargetGroup.IndexDataCursor.Position;
            if (_indexDataCursor == null)
            {
                _indexDataCursor = new PatchDataCursor(scanAxis, verticalAxis, CurrentScanConfiguration.Inspection,
                    CurrentScanConfiguration.StateMachine, Orientation.Vertical, indexProperty,
                    verticalAxis, AxisType.Index);
            }
            else
            {
                _indexDataCursor.Update(scanAxis, verticalAxis, CurrentScanConfiguration.Inspection,
                    indexProperty, verticalAxis, AxisType.Index);
            }

            AddTwoDimensionalCursor(_indexDataCursor.TwoDimensionalCursor);

        }

        /// <summary>
        /// The source axis is _scanAxis, which is how MoveDataCursor recognises moves along the
        /// scan axis and routes them to this cursor.
        /// </summary>
        private void InitializeHorizontalDataCursor()
        {
            var scanProperty = TargetGroup.ScanDataCursor.Position;
            IAxis verticalAxis = DisplayAxes.DataAxes[_verticalAxisType].ReferenceAxis;
            if (_scanDataCursor == null)
            {
                _scanDataCursor = new PatchDataCursor(_scanAxis,
                    verticalAxis, CurrentScanConfiguration.Inspection, CurrentScanConfiguration.StateMachine,
                    Orientation.Horizontal, scanProperty, _scanAxis, AxisType.Scan);
            }
            else
            {
                _scanDataCursor.Update(_scanAxis, verticalAxis, CurrentScanConfiguration.Inspection,
                    scanProperty, _scanAxis, AxisType.Scan);
            }

            AddTwoDimensionalCursor(_scanDataCursor.TwoDimensionalCursor);
        }
        
        /// <summary>
        /// Computation-zone handlers are removed even when no configuration is bound. All other
        /// teardown requires a binding. Once CurrentScanConfiguration is null, the white-noise
        /// handler and UpdateInAnalysisState return early.
        /// </summary>
        public override void UnbindConfiguration()
        {
            UnsubscribeFromEvents();
            if (CurrentScanConfiguration == null) return;

            _configurationBoundDisposables.Dispose();
            if (CurrentScanConfiguration.ScanPosition != null)
            {
                CurrentScanConfiguration.ScanPosition.PropertyChanged -= OnScanPositionPropertyChanged;
            }

            CurrentScanConfiguration.StateMachine.StateChanged -= OnStateMachineChanged;
            CurrentScanConfiguration = null;
            _totalFocusingMethodAxisSynchronizer?.Dispose();
            DisplayAxes.ClearAndDisposeElements();
            ClearAndDisposeCursors();
            _weldOverlayHelper?.UnbindConfiguration();
            Zoom.UnlinkAll();

            base.UnbindConfiguration();
        }

        /// <summary>
        /// Picks the side or top scan-data entry for this group from the configurator and sends its
        /// GPU output to the configuration's GPU destination. It throws if no configuration is
        /// bound or the configurator is null.
        /// </summary>
        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            if (CurrentScanConfiguration == null)
            {
                throw new InvalidOperationException($"A valid scan configuration must be bound before attempting to configure the pipeline. Did you call {nameof(BindToConfiguration)}()?");
            }

            _businessPipelineConfigurator = pipelineConfigurator ??
                                            throw new ArgumentNullException(nameof(pipelineConfigurator));

            switch (ProjectionType)
            {
                case TotalFocusingMethodProjectionType.Side:
                    _businessPipelineConfigurator.TotalFocusingMethodSideScanData[20u, TargetGroup.ID]
                        .SetGpuDestination(CurrentScanConfiguration.GpuDestination);
                    break;

                case TotalFocusingMethodProjectionType.Top:
                    _businessPipelineConfigurator.TotalFocusingMethodTopScanData[20u, TargetGroup.ID]
                        .SetGpuDestination(CurrentScanConfiguration.GpuDestination);
                    break;

                default:
                    throw new NotSupportedException(
                        $"Invalid or unsupported projection type {ProjectionType}.");
            }
        }
        
        /// <summary>
        /// The scan axis is always in use, and so is whichever vertical axis type is current, which
        /// may be Index after a raster rebuild.
        /// </summary>
        public override bool IsUsing(AxisType type) => type == AxisType.Scan || type == _verticalAxisType;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
                _weldOverlayHelper?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Matches the display axis's reference axis against each cursor's source axis, checking
        /// the scan cursor first, and moves at most one cursor. _scanDataCursor is used without a
        /// null check, so this needs a prior BindToConfiguration.
        /// </summary>
        protected override void MoveDataCursor(IDisplayAxis axis, double position)
        {
            IAxis sourceAxis = axis.ReferenceAxis;
            if (_scanDataCursor.IsSourceAxisMatch(sourceAxis))
                _scanDataCursor.Move(position);
            else if (_dataCursor != null && _dataCursor.IsSourceAxisMatch(sourceAxis))
                _dataCursor.Move(position);
            else if (_indexDataCursor != null && _indexDataCursor.IsSourceAxisMatch(sourceAxis))
                _indexDataCursor.Move(position);
        }

        /// <summary>
        /// Only top projection changes its vertical axis with the inspection type (Index for
        /// Raster), so side projection returns immediately. The old vertical axis and its cursors
        /// are removed first, then the axis, the synchronizer and the data cursors are rebuilt in
        /// that order.
        /// </summary>
        private void OnInspectionTypeChanged(InspectionType inspectionType)
        {
            if(ProjectionType == TotalFocusingMethodProjectionType.Side) return;

            UnLinkAndRemoveAxisThenRemoveCursors(_verticalAxisType);
            InitializeVerticalAxis();
            
            UpdateAxisSynchronizer();
            InitializeDataCursors();
        }

        /// <summary>
        /// All two-dimensional cursors are cleared, and both the vertical and the horizontal data
        /// cursors are re-registered against the new axes.
        /// </summary>
        private void InitializeDataCursors()
        {
            IAxis sideAxis = DisplayAxes.DataAxes[AxisType.Scan].ReferenceAxis;
            IAxis verticalAxis = DisplayAxes.DataAxes[_verticalAxisType].ReferenceAxis;
            
            ClearAndDisposeTwoDimensionalCursors();
            InitializeVerticalDataCursor(sideAxis, verticalAxis);
            InitializeHorizontalDataCursor();
        }

        protected uint GetGroupId()
        {
            return UseCurrentGroup ? TargetGroup.ID : GroupId;
        }

        /// <summary>
        /// Only reacts during acquisition. The zoom window then follows the live scan and index
        /// positions.
        /// </summary>
        private void OnScanPositionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CurrentScanConfiguration.StateMachine.CurrentState != State.Acquisition)
            {
                return;
            }
            
            AdjustScanAxis();
            AdjustIndexAxis();
        }

        /// <summary>
        /// Snaps the index position down to the start of its block of TFM columns and keeps that
        /// block visible. For example, pitch 0.5 with 40 columns gives a block of 20. A position of
        /// 47 truncates to block 2, giving 40 to 60, which an index offset of 5 shifts to 45 to 65.
        /// The cast truncates toward zero, so -7 snaps to 0 rather than -20. This only applies
        /// while the patch Index zoom is zoomed and the index unit is a length.
        /// </summary>
        private void AdjustIndexAxis()
        {
            if (CurrentScanConfiguration.PatchAxisContainer.Index.Zoom.IsZoomed() &&
                UnitUtils.GetUnitTypeCategory(CurrentScanConfiguration.IndexPosition.Unit) == UnitCategory.Length)
            {
                double pitch = CurrentScanConfiguration.Inspection.Patch.IndexResolution.Value;
                int numColumns = TargetGroup.FormationSettings.TotalFocusingMethod.Value.Columns.Count;
                double columnSize = pitch * numColumns;
                double indexPos = ((int)(CurrentScanConfiguration.IndexPosition.Value / columnSize)) * columnSize;
                double axisMax = indexPos + columnSize;

                double indexOffset = TargetGroup.SourceProbeAssembly.Value.MechanicalSettings.IndexOffset.Value;
                DisplayAxes.DataAxes[_verticalAxisType].Zoom.KeepValuesInZoom(indexPos + indexOffset,
                    axisMax + indexOffset, 0);
            }
        }

        /// <summary>
        /// Shifts the scan position by the probe's mechanical scan offset before keeping it inside
        /// the zoom; for example, position 120 with offset 3 keeps 123 visible. This only applies
        /// while the patch Scan zoom is zoomed and the scan unit is a length.
        /// </summary>
        private void AdjustScanAxis()
        {
            if (CurrentScanConfiguration.PatchAxisContainer.Scan.Zoom.IsZoomed() &&
                UnitUtils.GetUnitTypeCategory(CurrentScanConfiguration.ScanPosition.Unit) == UnitCategory.Length)
            {
                double scanOffset = TargetGroup.SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value;
                DisplayAxes.DataAxes[_scanAxis.Type].Zoom.KeepValueInZoom(
                    CurrentScanConfiguration.ScanPosition.Value + scanOffset,
                    0);
            }
        }

        /// <summary>
        /// The mode decides between the amplitude and phase-coherence palettes, so the palette axis
        /// is rebuilt and its zoom and pan links refreshed.
        /// </summary>
        private void OnTfmModeChanged()
        {
            CreatePaletteAxis(CurrentScanConfiguration.PalettesState);
            RefreshPaletteZoomPanBindings();
        }

        private void OnStateMachineChanged()
        {
            UpdateInAnalysisState();
        }

        /// <summary>
        /// DataSource starts from the group's current value. The handler is subscribed here
        /// directly, and the wrapper only supplies its removal when the composite is disposed.
        /// </summary>
        private void InitializeDataSource()
        {
            var businessGroup = TargetGroup.BusinessTotalFocusingMethodGroup;
            DataSource = businessGroup.DataSource;
            businessGroup.DataSourceChanged += OnDataSourceChanged;
            
            var disposable = new ScopeWrapper(
                enterScope: () => {},
                exitScope: () => businessGroup.DataSourceChanged -= OnDataSourceChanged);
            
            _configurationBoundDisposables.Add(disposable);
        }

        /// <summary>
        /// Stores the new source before raising DataSourceChanged, so listeners read the updated
        /// DataSource.
        /// </summary>
        private void OnDataSourceChanged(TfmDataSource dataSource)
        {
            DataSource = dataSource;
            DataSourceChanged?.Invoke();
        }

        private void UpdateInAnalysisState()
        {
            if (CurrentScanConfiguration == null) return; 
            
            InAnalysisState = CurrentScanConfiguration.StateMachine.CurrentState == State.Analysis;
        }

        /// <summary>
        /// In top projection the vertical axis is passed as the top axis, and index updating is
        /// turned on only for non-raster inspections. In side projection it is passed as the side
        /// axis. Throws when the vertical data axis has not been created yet.
        /// </summary>
        private void UpdateAxisSynchronizer()
        {
            if (!DisplayAxes.DataAxes.TryGetValue(_verticalAxisType, out var verticalDisplayAxis))
            {
                throw new InvalidOperationException($"Cannot find vertical axis of type '{_verticalAxisType}'.");
            }

            if (IsTopProjection)
            {
                _totalFocusingMethodAxisSynchronizer.ChangeUpdateIndex(!IsRaster);
            }

            IAxis topAxis = IsTopProjection ? verticalDisplayAxis.ReferenceAxis : null;
            IAxis sideAxis = IsTopProjection ? null : verticalDisplayAxis.ReferenceAxis;
            IComputationZone computationZone = GetComputationZone();
            
            _totalFocusingMethodAxisSynchronizer.BindToConfiguration(CurrentScanConfiguration.Inspection, computationZone, topAxis, sideAxis, TargetGroup.BusinessGroup.DataArea, true);
        }

        /// <summary>
        /// Returns null when the group has no TFM formation settings value.
        /// </summary>
        private IComputationZone GetComputationZone() => TargetGroup.FormationSettings.TotalFocusingMethod.Value?.ComputationZone;

        private void OnZoomingModeStatusChanged(bool zoomingModeStatus)
        {
            Zoom.IsZoomingModeEnabled.Value = zoomingModeStatus;
        }

        /// <summary>
        /// The zoom mode is set once from the configuration here; afterwards the ZoomingModeStatus
        /// trigger keeps it in step.
        /// </summary>
        private void InitializeAxisAndCursors()
        {
            InitializeHorizontalAxis();
            InitializeVerticalAxis();
            
            Zoom.IsZoomingModeEnabled.Value = CurrentScanConfiguration.ZoomingModeStatus.Value;
        }

        /// <summary>
        /// Keeps the internal reference axis for the weld overlay, the synchronizer and cursor
        /// matching. The reference and measure cursors use a position pair that is disposed on
        /// unbind.
        /// </summary>
        private void InitializeHorizontalAxis()
        {
            var displayAxis = CreateScanDisplayAxis();

            _scanAxis = displayAxis.InternalReferenceAxis;

            IPositionPairWithDelta scanPositionProperty = CurrentScanConfiguration.CreateCursorPositionPair(AxisType.Scan);
            _configurationBoundDisposables.Add(scanPositionProperty);

            CreateAndAddCursor(displayAxis, CursorUsage.Reference, scanPositionProperty.Reference);
            CreateAndAddCursor(displayAxis, CursorUsage.Measure, scanPositionProperty.Measure);
        }

        /// <summary>
        /// Limits come from the patch scan axis, the unit from the current distance unit, and the
        /// step from the business data area's scan resolution. The patch scan zoom is attached to
        /// the display axis.
        /// </summary>
        private IInternalDisplayAxis CreateScanDisplayAxis()
        {
            IModelAxis scanAxis = CurrentScanConfiguration.PatchAxisContainer.Scan;
            var scanNumericAxisProperty = new NumericPropertyAxis(
                (IReadOnlyAxis)scanAxis.Limits,
                Tool.Units.Instance.DistanceUnitType.ChoiceValue,
                CurrentScanConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanResolution);
            _configurationBoundDisposables.Add(scanNumericAxisProperty);

            return AddDataDisplayAxis(AxisType.Scan, scanNumericAxisProperty.Start,
                scanNumericAxisProperty.Range, scanAxis.Zoom);
        }

        /// <summary>
        /// A raster inspection in top projection gets an Index axis built from the patch index
        /// limits and the index cell resolution. Every other case uses the subclass's axis type
        /// with no start, range or zoom. _verticalAxisType is set before
        /// ChooseVerticalCursorSources because that method reads it.
        /// </summary>
        private void InitializeVerticalAxis()
        {
            if (IsRasterTop)
            {
                IModelAxis indexAxis = CurrentScanConfiguration.PatchAxisContainer.Index;

                var indexNumericAxisProperty = new NumericPropertyAxis(
                    (IReadOnlyAxis)indexAxis.Limits,
                    Tool.Units.Instance.DistanceUnitType.ChoiceValue,
                    CurrentScanConfiguration.Inspection.InternalPatch.BusinessDataArea.IndexCellResolution);
                _configurationBoundDisposables.Add(indexNumericAxisProperty);

                _verticalAxisType = AxisType.Index;
                // Drawn with the group's Index zoom, the one the axis's zoom commands reach.
                var indexDataAxis = AddDataDisplayAxis(AxisType.Index, indexNumericAxisProperty.Start,
                    indexNumericAxisProperty.Range);

                ChooseVerticalCursorSources(out var reference, out var measure);

                CreateAndAddCursor(indexDataAxis, CursorUsage.Reference, reference);
                CreateAndAddCursor(indexDataAxis, CursorUsage.Measure, measure);
            }
            else
            {
                _verticalAxisType = GetVerticalAxisType();

                var verticalDataAxis = AddDataDisplayAxis(_verticalAxisType, null, null, null);

                ChooseVerticalCursorSources(out var reference, out var measure);

                CreateAndAddCursor(verticalDataAxis, CursorUsage.Reference, reference);
                CreateAndAddCursor(verticalDataAxis, CursorUsage.Measure, measure);
            }

            OverrideIndexAxisColor();
        }

        /// <summary>
        /// Only an Index vertical axis is recolored, using the full-path ruler color for the Index
        /// axis.
        /// </summary>
        private void OverrideIndexAxisColor()
        {
            if(_verticalAxisType != AxisType.Index) return;
            
            var rulerColor = ColorUtils.GetRulerColorSet(AxisType.Index, UltrasoundCorrectionType.FullPath);
            var color = rulerColor.Color;
            UpdateDataDisplayAxis(_verticalAxisType, color: color);
        }

        /// <summary>
        /// Builds the reference and measure cursor positions for the current vertical axis type.
        /// The pair is registered for disposal on unbind.
        /// </summary>
        private void ChooseVerticalCursorSources(out INumericProperty<double> reference,
            out INumericProperty<double> measure)
        {
            IPositionPairWithDelta indexPositionProperty =
                CurrentScanConfiguration.CreateCursorPositionPair(_verticalAxisType);
            _configurationBoundDisposables.Add(indexPositionProperty);

            reference = indexPositionProperty.Reference;
            measure = indexPositionProperty.Measure;
        }
    }
}
