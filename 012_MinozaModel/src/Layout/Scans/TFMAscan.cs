/*
 * Displays a total focusing method A-scan as amplitude against volumetric depth, with a grid, two
 * gates, a sizing curve and a reference amplitude line drawn over it. BindToConfiguration builds
 * everything from the target group's formation and the scan configuration in a fixed order. Axes
 * come first, because the grid and the reference amplitude indicators read them from DisplayAxes,
 * then the overlays, then the event subscriptions. Formation events keep the gate index positions
 * and the sizing curve current, while configuration triggers follow the zooming mode and gate
 * visibility. UnbindConfiguration undoes the binding, and Dispose unbinds before disposing the
 * overlays.
 */
using System;
using System.Collections.Generic;

using BaseUtil.Net.Disposable;

using Minoza.BusinessCore.FullMatrixCapture;

using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.PolylineCursor;
using Minoza.Model.Layout.Overlays.UpdatablePolyline;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Zoom;

using Minoza.Model.Tool.Property;

using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Scans
{
    class TFMAscan : PolylineScanBase, ITFMAscan, IConfigurableScan
    {
        #region Model Members

        /// <summary>
        /// Created in BindToConfiguration and read by every Create and Initialize step there, so
        /// those steps must run after it is assigned.
        /// </summary>
        private ITFMAscanConfiguration _modelConfiguration;

        /// <summary>
        /// Holds the cursor position pairs and property triggers created while bound; it is
        /// disposed in UnbindConfiguration, unlike _disposables, which is released only on Dispose.
        /// </summary>
        private readonly DisposableComposite
            _configurationBoundDisposables = new DisposableComposite();

        private readonly Overlays.Grid _grid = new Overlays.Grid();

        private readonly TfmAscanGate
            _tfmGateA = new TfmAscanGate();

        private readonly TfmAscanGate
            _tfmGateB = new TfmAscanGate();

        /// <summary>
        /// Filled in the constructor with gate A, then gate B; Gates exposes this same list, so A
        /// is at index 0 and B at index 1.
        /// </summary>
        private readonly List<Overlays.TfmAscanGate>
            _tfmGates = new List<TfmAscanGate>();

        private readonly TfmTcgCurve
            _sizingCurve = new TfmTcgCurve();

        private readonly ReferenceAmplitudeLine
            _referenceAmplitudeLine = new ReferenceAmplitudeLine();

        private readonly DisposableComposite
            _disposables = new DisposableComposite();

        /// <summary>
        /// Rebuilt on each bind from the business computation zone and the unit system current at
        /// that moment; disposed and set to null on unbind.
        /// </summary>
        private TfmAscanDepthAxis _depthAxis;

        /// <summary>
        /// Kept so that UnsubscribeFromEvents detaches CurrentColumnIndexChanged from the same
        /// instance that was subscribed.
        /// </summary>
        private ITotalFocusingMethodFormation _tfmFormation;

        IGrid ITFMAscan.Grid => _grid;

        public IComputationZone ComputationZone => GetTfmFormation().ComputationZone;

        public bool IsUsingPipeline => true;

        public IReadOnlyList<ITfmAscanGate> Gates => _tfmGates;

        public IUpdatablePolyline SizingCurve => _sizingCurve;

        public IPolylineCursor ReferenceAmplitude => _referenceAmplitudeLine;

        /// <summary>
        /// Reading this property always throws, so callers must not ask this scan for its palette
        /// type.
        /// </summary>
        public override PaletteType ActivePaletteType =>
            throw new NotSupportedException("There is no palette on a TFM-A scan");

        #endregion

        public TFMAscan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory,
            IZoomCommand zoomCommand) : base(displayAxisFactory,
            cursorFactory, zoomCommand, null)
        {
            _tfmGates.Add(_tfmGateA);
            _tfmGates.Add(_tfmGateB);
        }

        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            // Here _tfmFormation still refers to the previously bound formation, so unsubscribing
            // before it is reassigned detaches the old handler; doing it afterwards would leave
            // the old subscription in place.
            UnsubscribeFromEvents();

            _modelConfiguration = CreateScanConfiguration<ITFMAscanConfiguration>(scanConfigurationFactory);
            _tfmFormation = TargetGroup.FormationSettings.TotalFocusingMethod.Value;

            // Both axes must exist before InitializeGrid and AddReferenceAmplitudeIndicators run,
            // because those methods look the axes up in DisplayAxes.
            CreateDepthAxis();
            CreateAmplitudeAxis();
            InitializeGrid();
            InitializeGates();
            InitializeTcgCurve();
            InitializeReferenceAmplitudeLine();

            // Applies the configured zooming mode once now; the trigger added in SubscribeToEvents
            // keeps it in step afterwards.
            Zoom.IsZoomingModeEnabled.Value = _modelConfiguration.ZoomingModeStatus.Value;

            AddReferenceAmplitudeIndicators();

            BindToConfiguration();

            // Subscribing last keeps handlers from running against a partly built scan.
            SubscribeToEvents();
        }

        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            // Nothing to do at this point
        }

        private IInternalTfmFormation GetTfmFormation()
        {
            return TargetGroup.InternalFormationSettings.InternalTfmFormation.Value;
        }

        private ITotalFocusingMethodComputationZone GetBusinessComputationZone()
        {
            return GetTfmFormation().SourceComputationZone;
        }

        public override void UnbindConfiguration()
        {
            // Detaching first keeps formation events from reaching the gates and the curve while
            // they are being unbound.
            UnsubscribeFromEvents();

            UnLinkAndRemoveAxisThenRemoveCursors(AxisType.Amplitude);
            UnLinkAndRemoveAxisThenRemoveCursors(AxisType.VolumetricDepth);

            DisplayAxes.ClearAndDisposeElements();

            // Releases the cursor pairs and the zooming and gate visibility triggers that were
            // created during binding.
            _configurationBoundDisposables.Dispose();

            _depthAxis?.Dispose();
            _depthAxis = null;

            _tfmGates.ForEach(g => g.UnbindFromConfiguration());

            _sizingCurve.UnbindFromConfiguration();
            _referenceAmplitudeLine.UnbindFromConfiguration();

            base.UnbindConfiguration();
        }

        public override bool IsUsing(AxisType type)
        {
            //Only amplitude and volumetric axes are relevant
            return type == AxisType.Amplitude || type == AxisType.VolumetricDepth;
        }

        public void OnPixelSizeChanged()
        {
        }

        public void OnPalettesChanged()
        {
            RefreshPaletteZoomPanBindings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unbinding first detaches event handlers and releases configuration-bound objects
                // before the overlays themselves are disposed.
                UnbindConfiguration();

                _tfmGates.ForEach(g => g.Dispose());

                _sizingCurve.Dispose();
                _referenceAmplitudeLine.Dispose();
                _disposables.Dispose();
            }

            base.Dispose(disposing);
        }

        private void CreateAmplitudeAxis()
        {
            AddDataDisplayAxis(AxisType.Amplitude);

            var pair = _modelConfiguration.CreateCursorPositionPair(AxisType.Amplitude);

            // With no pair, the axis is still added, just without measure and reference cursors.
            if (pair == null)
                return;

            // Tracked here so that UnbindConfiguration disposes the pair.
            _configurationBoundDisposables.Add(pair);
            CreateCursors(AxisType.Amplitude, pair.Measure, pair.Reference);
        }

        private void CreateDepthAxis()
        {
            var computationZone = GetBusinessComputationZone();
            // Any previous axis is disposed before it is replaced, so a repeated bind does not
            // leave the old one alive.
            _depthAxis?.Dispose();
            _depthAxis = new TfmAscanDepthAxis(computationZone, Minoza.Model.Tool.Units.Instance.CurrentUnitSystem);

            // The display axis takes its start and range from the depth axis, which derives them
            // from the computation zone.
            AddDataDisplayAxis(AxisType.VolumetricDepth, _depthAxis.Start, _depthAxis.Range);

            var pair = _modelConfiguration.CreateCursorPositionPair(AxisType.VolumetricDepth);

            if (pair == null)
                return;

            _configurationBoundDisposables.Add(pair);
            CreateCursors(AxisType.VolumetricDepth, pair.Measure, pair.Reference);
        }

        private void InitializeGrid()
        {
            // Returns without binding anything when either axis is missing; otherwise volumetric
            // depth becomes the horizontal grid axis and amplitude the vertical one.
            if (_grid == null ||
                !DisplayAxes.DataAxes.TryGetValue(AxisType.VolumetricDepth, out var horizontalDisplayaxis) ||
                !DisplayAxes.DataAxes.TryGetValue(AxisType.Amplitude, out var verticalDisplayAxis))
            {
                return;
            }

            var horizontalAxis = horizontalDisplayaxis.ReferenceAxis;
            // Grid lines span the whole reference axis, dashed inside it and solid on its
            // boundary.
            _grid.HorizontalAxisDefinition = new AxisGridDefinition()
            {
                AxisReference = horizontalAxis,
                Start = horizontalAxis.Start,
                End = horizontalAxis.End,
                LineStyle = LineStyle.Dashed,
                BoundaryLineStyle = LineStyle.Solid
            };

            var verticalAxis = verticalDisplayAxis.ReferenceAxis;
            _grid.VerticalAxisDefinition = new AxisGridDefinition()
            {
                AxisReference = verticalAxis,
                Start = verticalAxis.Start,
                End = verticalAxis.End,
                LineStyle = LineStyle.Dashed,
                BoundaryLineStyle = LineStyle.Solid
            };

            _grid.BindVisibility(_modelConfiguration.ShowGrid);
            _grid.BindColor(_modelConfiguration.GridColor);
            _grid.BindHorizontalCellQuantity(_modelConfiguration.VolumetricCellQuantity);
            _grid.BindVerticalCellQuantity(_modelConfiguration.AmplitudeCellQuantity);
        }

        private void InitializeGates()
        {
            var computationZone = GetBusinessComputationZone();

            // The gates read the public formation settings, while the computation zone comes from
            // the internal formation; both gates get the same state and current index position.
            var formation = TargetGroup.FormationSettings.TotalFocusingMethod.Value;
            var state = _modelConfiguration.CurrentState;
            var cursorIndexPosition = formation.CurrentIndexPosition;

            _tfmGateA.BindToConfiguration(formation.GateA, computationZone, state, cursorIndexPosition);
            _tfmGateB.BindToConfiguration(formation.GateB, computationZone, state, cursorIndexPosition);
        }

        private void InitializeTcgCurve()
        {
            // Without a business TFM group, the curve stays unbound; a null current context passes
            // a null TCG to the curve.
            if (TargetGroup.BusinessTotalFocusingMethodGroup is null)
                return;

            var formation = GetTfmFormation();
            _sizingCurve.BindToConfiguration(formation.CurrentContext?.Tcg, formation.SourceComputationZone);
        }

        private void InitializeReferenceAmplitudeLine()
        {
            var contextGroup = TargetGroup.BusinessTotalFocusingMethodGroup;

            // The reference amplitude comes from the business group, so without that group the
            // line is not bound at all.
            if (contextGroup is null)
                return;

            var formation = GetTfmFormation();

            _referenceAmplitudeLine.BindToConfiguration(
                contextGroup.ReferenceAmplitude,
                formation.CurrentContext?.Tcg,
                formation.SourceComputationZone);
        }

        private void SubscribeToEvents()
        {
            // The formation may be null, and then no column index changes reach the gates or the
            // curve.
            if (_tfmFormation != null)
            {
                _tfmFormation.CurrentColumnIndexChanged += OnCurrentColumnIndexChanged;
            }

            // Like the formation above, the business group may be absent, in which case there is
            // no mode event to follow.
            if (TargetGroup.BusinessTotalFocusingMethodGroup != null)
                TargetGroup.BusinessTotalFocusingMethodGroup.TfmModeChanged += OnTfmModeChanged;

            // Both triggers are configuration-bound, so UnbindConfiguration disposes them along
            // with the cursor pairs.
            _configurationBoundDisposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _modelConfiguration.ZoomingModeStatus, OnZoomingModeStatusChanged));

            _configurationBoundDisposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _modelConfiguration.ShowGates, OnShowGatesChanged));
        }

        private void OnZoomingModeStatusChanged(bool zoomingModeStatus)
        {
            Zoom.IsZoomingModeEnabled.Value = zoomingModeStatus;
        }

        private void OnShowGatesChanged(bool showGates)
        {
            // Every gate receives the same visibility flag.
            _tfmGates.ForEach(x => x.UpdateShowGates(showGates));
        }

        private void UnsubscribeFromEvents()
        {
            if (_tfmFormation != null)
            {
                _tfmFormation.CurrentColumnIndexChanged -= OnCurrentColumnIndexChanged;
            }

            // The null-conditional access lets unbinding run even when no target group is set.
            if(TargetGroup?.BusinessTotalFocusingMethodGroup != null)
                TargetGroup.BusinessTotalFocusingMethodGroup.TfmModeChanged -= OnTfmModeChanged;
        }

        private void OnTfmModeChanged()
        {
            UpdateSizingCurve();
        }

        private void OnCurrentColumnIndexChanged()
        {
            // The gates move to the new index first, then the curve and the reference line are
            // refreshed from the current TCG context.
            UpdateGatesCursorIndexPosition();
            UpdateSizingCurve();
        }

        private void UpdateGatesCursorIndexPosition()
        {
            var cursorIndex = TargetGroup.FormationSettings.TotalFocusingMethod.Value.CurrentIndexPosition;
            foreach (var gate in _tfmGates)
            {
                gate.SetCurrentIndexPosition(cursorIndex);
            }
        }

        private void UpdateSizingCurve()
        {
            // Does nothing without a business group; otherwise the curve and the reference line
            // both receive the same TCG, which is null when there is no current context.
            if (TargetGroup.BusinessTotalFocusingMethodGroup is null)
                return;

            var formation = GetTfmFormation();
            _sizingCurve.UpdateSizingCurve(formation.CurrentContext?.Tcg);
            _referenceAmplitudeLine.UpdateSizingCurve(formation.CurrentContext?.Tcg);
        }

        private void AddReferenceAmplitudeIndicators()
        {
            // Nothing is added when the indicators are hidden at bind time; the indexer below
            // relies on the amplitude axis that CreateAmplitudeAxis added.
            if (!AreReferenceAmplitudeIndicatorsVisible.Value)
                return;

            var amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude];

            // With a tolerance, two indicators are drawn from the reference amplitude and its
            // tolerance, built with 1 for the top one and -1 for the bottom one; without a
            // tolerance, a single indicator sits on the reference amplitude itself.
            if (_modelConfiguration.ReferenceAmplitudeTolerance != null)
            {
                var top = new NumericPropertyWithTolerance(_modelConfiguration.ReferenceAmplitude,
                    _modelConfiguration.ReferenceAmplitudeTolerance, 1);
                var topIndicator = new ReferenceAmplitudeIndicator(amplitudeAxis.ReferenceAxis, top);
                var bottom = new NumericPropertyWithTolerance(_modelConfiguration.ReferenceAmplitude,
                    _modelConfiguration.ReferenceAmplitudeTolerance, -1);
                var bottomIndicator = new ReferenceAmplitudeIndicator(amplitudeAxis.ReferenceAxis, bottom);
                // These tolerance properties go into _disposables, so they are released only on
                // Dispose and not on unbind.
                _disposables.Add(top);
                _disposables.Add(bottom);

                AddReferenceAmplitudeIndicator(topIndicator);
                AddReferenceAmplitudeIndicator(bottomIndicator);
            }
            else
            {
                // default tolerance
                var indicator = new ReferenceAmplitudeIndicator(amplitudeAxis.ReferenceAxis,
                    _modelConfiguration.ReferenceAmplitude);
                AddReferenceAmplitudeIndicator(indicator);
            }
        }
    }
}
