/*
 * Drives an A-scan view that plots amplitude against ultrasound time or sound path for one target
 * group. BindToConfiguration builds the display axes, cursors, gates, legs, gain reference
 * overlays, grid and sizing curves, then registers observers; UnbindConfiguration removes them,
 * disposes what was made while bound and sets the configuration to null. Sample data reaches the
 * view through one cycle pipeline adapter, which is added to the configuration's empty-cycle
 * publisher while bound and is registered as the pipeline's cycle data handler in
 * ConfigurePipeline. Observers rebuild the ultrasound axis, swap the curve models or raise
 * visibility notifications when the model changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Position;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration.Tofd;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Converters;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Overlays.Cursors;

using DgsCurve = Minoza.Model.Layout.Overlays.UpdatablePolyline.DgsCurve;
using IAxis = Minoza.Model.Layout.Axes.IAxis;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
using IContext = Minoza.Model.UltrasoundTechnology.IContext;
using IAScanWindow = Minoza.BusinessCore.IAScanWindow;
using Comparison = BaseUtil.Net.Math.Comparison;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Single-group A-scan layout. _modelConfiguration is null except between BindToConfiguration
    /// and UnbindConfiguration, and most private members read it without a null check, so they may
    /// run only while bound.
    /// </summary>
    internal sealed class AScan: PolylineScanBase, IAscan, IConfigurableScan
    {
        /// <summary>
        /// Used together with TargetGroup.ID as the key for the single-context A-scan and gate
        /// window configurators, so ConfigurePipeline, ConfigurePipelineGateSynchronization and
        /// OnShowEnvelopeChanged reach the same pipeline entries.
        /// </summary>
        private const uint AScanRangeViewId = 60u;

        /// <summary>
        /// Filled once by the constructor and kept for the object's lifetime; binding only rebinds
        /// these curves and unbinding only unbinds them.
        /// </summary>
        private readonly List<DgsCurve> _dgsCurves = new List<DgsCurve>();
        /// <summary>
        /// Observers created while bound, in ConfigurePipeline and RegisterToModelEvents;
        /// UnbindConfiguration disposes and clears them so a later bind starts with none.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _configurationBoundObservers = new List<PropertyChangeActionTrigger>();
        /// <summary>
        /// Tracks the indicators added by AddPositionIndicators so they can be removed and disposed
        /// when the ultrasound axis is rebuilt.
        /// </summary>
        private readonly IList<PositionIndicator> _echoPositionIndicators = new List<PositionIndicator>();
        /// <summary>
        /// Created once in the constructor and kept across unbind and rebind; only its cache is
        /// cleared on unbind.
        /// </summary>
        private readonly AScanCycleBusinessPipelineAdapter _aScanCycleBusinessPipelineAdapter;

        private readonly AscanAxis _ascanUltrasoundAxis = new AscanAxis();
        private readonly SizingCurveDecorator _sizingCurveDecorator = new SizingCurveDecorator();
        /// <summary>
        /// Holds the cursor position pairs made during binding and is disposed in
        /// UnbindConfiguration.
        /// </summary>
        private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();
        /// <summary>
        /// Holds the tolerance properties for the reference amplitude lines; it is disposed only in
        /// Dispose, not on unbind.
        /// </summary>
        private readonly DisposableComposite _disposables = new DisposableComposite();
        private readonly AScanLegsUpdater _legsUpdater = new AScanLegsUpdater();
        private readonly GainReferenceOverlaysUpdater _gainReferenceOverlaysUpdater = new GainReferenceOverlaysUpdater();

        private readonly ICursorFactory _cursorFactory;
        private readonly LocalObservableList<Leg> _legs;
        private readonly LocalObservableList<GainReferenceOverlay> _gainReferenceOverlays;
        private readonly SimpleValueProperty<bool> _isTimeCorrectedGainCurveVisible;
        private readonly SimpleValueProperty<bool> _areLegsVisibleProperty;
        private readonly SimpleValueProperty<bool> _areGatesVisibleProperty;
        private readonly SimpleValueProperty<bool> _areGainReferenceOverlaysVisibleProperty;

        /// <summary>
        /// Backing field for IsTimeCorrectedGainCurveVisible, the only visibility property here
        /// that has a setter.
        /// </summary>
        private bool _isTcgVisible;
        private bool _isProjected;
        private TcgCurve _tcgCurve;
        private DacCurve _dacCurve;
        private IAScanConfiguration _modelConfiguration;
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        /// <summary>
        /// Created on the first bind and then reused: unbinding stops its observation and the next
        /// bind restarts it with the new axes.
        /// </summary>
        private SelfUpdatingAScanGateCollection _gates;
        /// <summary>
        /// TCG model of the current firing context, refreshed on context changes. A non-default
        /// model hides the gain reference overlays.
        /// </summary>
        private IReadonlyTcg _timeCorrectedGainCurveModel;

        /// <summary>
        /// The current A-scan amplitude axis zoom.
        /// </summary>
        private IAxisZoom AmplitudeAxisZoom => DisplayAxes.DataAxes[AxisType.Amplitude].Zoom;

        /// <summary>
        /// False when no conventional settings are present, because the null-conditional comparison
        /// yields null, which is not equal to Tofd.
        /// </summary>
        private bool IsTofd => TargetGroup.FormationSettings.Conventional.Value?.InspectionTechnique.Value == InspectionTechnique.Tofd;

        /// <inheritdoc/>
        public ILayoutGateCollection<GateID> LayoutGateCollection => _gates;

        /// <inheritdoc/>
        public IValueProperty<bool> AreEnabledGatesVisible => _areGatesVisibleProperty;
        /// <summary>
        /// Computed from ShowLegs and the TOFD check; the property has no setter.
        /// </summary>
        public IValueProperty<bool> AreLegsVisible => _areLegsVisibleProperty;
        public IValueProperty<bool> AreGainReferenceOverlaysVisible => _areGainReferenceOverlaysVisibleProperty;

        /// <inheritdoc/>
        public ISizingCurve SizingCurve => _sizingCurveDecorator;

        /// <inheritdoc/>
        public IReadOnlyList<IUpdatablePolyline> DgsSizingCurves => _dgsCurves;

        public IObservableReadOnlyList<ILineIndicator> Legs => _legs;

        public IObservableReadOnlyList<ILineIndicator> GainReferenceOverlays => _gainReferenceOverlays;

        public IValueProperty<bool> IsTimeCorrectedGainCurveVisible => _isTimeCorrectedGainCurveVisible;

        /// <summary>
        /// Current rectification of the group, which picks both the palette type and the amplitude
        /// axis limits.
        /// </summary>
        private RectificationType RectificationTypeValue => TargetGroup.AmplitudeSettings.RectificationType.Value;

        public IChoiceProperty<RectificationType> RectificationTypeChoiceProperty => TargetGroup.AmplitudeSettings.RectificationType;

        /// <summary>
        /// Read in ConfigurePipeline, so it has to be set before that call for envelope display to
        /// be wired.
        /// </summary>
        public bool AllowEnvelope { get; set; }

        public bool ShowCurrentContext { get; set; }

        public bool IsUsingPipeline => true;

        public Grid Grid { get; }

        /// <inheritdoc/>
        IGrid IAscan.Grid => Grid;

        /// <inheritdoc/>
        public bool Projected
        {
            // The setter forwards the value to the adapter when it exists and rebuilds the
            // ultrasound axis. The rebuild does nothing while unbound.
            get => _isProjected;
            set
            {
                _isProjected = value;
                // The constructor sets Projected before the adapter is assigned, so the adapter is
                // null on that first call and takes the value from its own initializer instead.
                if (_aScanCycleBusinessPipelineAdapter != null)
                {
                    _aScanCycleBusinessPipelineAdapter.IsProjected = value;
                }
                UpdateUltrasoundAxis();
            }
        }

        /// <inheritdoc/>
        public bool ShowPalette { get; set; }

        /// <summary>
        /// Read only when overlays are initialized during binding; changing it later has no effect
        /// until the next bind.
        /// </summary>
        public bool ShowGainReferenceOverlay { get; set; }

        /// <summary>
        /// Upper limit of the rectified amplitude axis and of the amplitude zoom computed from the
        /// palette.
        /// </summary>
        public double AmplitudeAxisRange { get; set; }

        /// <summary>
        /// TFM formation takes precedence over rectification. Otherwise no rectification selects
        /// the RF palette and any other rectification selects the amplitude palette. Throws when no
        /// palette is shown, so callers check ShowPalette first.
        /// </summary>
        public override PaletteType ActivePaletteType
        {
            get
            {
                if (!ShowPalette)
                {
                    throw new NotSupportedException("No palette is available on this A-scan");
                }

                if (TargetGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod)
                {
                    return PaletteType.TFMAmplitude;
                }

                return RectificationTypeValue == RectificationType.NoRectification
                    ? PaletteType.RF
                    : PaletteType.Amplitude;
            }
        }

        /// <summary>
        /// Only the parts that do not depend on a configuration are built here; the axes, gates and
        /// curves wait for BindToConfiguration.
        /// </summary>
        public AScan(
            bool projected,
            IDisplayAxisFactory displayAxisFactory,
            ICursorFactory cursorFactory,
            IZoomCommand zoomCommand) : base(displayAxisFactory, cursorFactory, zoomCommand, null)
        {
            _cursorFactory = cursorFactory;
            Projected = projected;
            _aScanCycleBusinessPipelineAdapter = new AScanCycleBusinessPipelineAdapter
            {
                IsProjected = projected
            };

            _legs = new LocalObservableList<Leg>();
            _gainReferenceOverlays = new LocalObservableList<GainReferenceOverlay>();

            // Each visibility property wraps a getter; the last three compute their value from the
            // model and cannot be set.
            _isTimeCorrectedGainCurveVisible = InitializeIsTcgCurveVisible();
            _areLegsVisibleProperty = InitializeAreLegsVisible();
            _areGatesVisibleProperty = InitializeAreGatesVisible();
            _areGainReferenceOverlaysVisibleProperty = InitializeAreGainReferenceOverlaysVisible();

            Grid = new Grid();
            InitializeDgsCurves();
        }

        /// <summary>
        /// The loop runs from -1 to 2, giving four curves with indices -1, 0, 1 and 2.
        /// </summary>
        private void InitializeDgsCurves()
        {
            for (int index = -1; index < 3; index++)
            {
                _dgsCurves.Add(new DgsCurve(index));
            }
        }

        /// <summary>
        /// Reads and writes the local flag; its factory value is disabled.
        /// </summary>
        private SimpleValueProperty<bool> InitializeIsTcgCurveVisible()
        {
            Func<bool> getter = () => _isTcgVisible;
            Action<bool> setter = value => _isTcgVisible = value;
            Func<bool> isFactoryValueEnabled = () => false;

            return new SimpleValueProperty<bool>(getter, setter, isFactoryValueEnabled);
        }

        /// <summary>
        /// The getter reads _modelConfiguration, so the value is meaningful only while bound;
        /// changes are pushed by OnShowLegsChanged.
        /// </summary>
        private SimpleValueProperty<bool> InitializeAreLegsVisible()
        {
            Func<bool> getter = GetAreLegsVisible;
            Func<bool> isFactoryValueEnabled = () => true;

            return new SimpleValueProperty<bool>(getter, null, isFactoryValueEnabled);
        }

        /// <summary>
        /// Follows ShowGates; OnShowGatesChanged raises the change notification.
        /// </summary>
        private SimpleValueProperty<bool> InitializeAreGatesVisible()
        {
            Func<bool> getter = GetAreEnabledGatesVisible;
            Func<bool> isFactoryValueEnabled = () => true;

            return new SimpleValueProperty<bool>(getter, null, isFactoryValueEnabled);
        }

        /// <summary>
        /// Its value depends on calibration states, the curve family, the TCG model and the
        /// reference gain; several handlers notify it when any of these changes.
        /// </summary>
        private SimpleValueProperty<bool> InitializeAreGainReferenceOverlaysVisible()
        {
            Func<bool> getter = GetAreGainReferenceOverlaysVisible;
            Func<bool> isFactoryValueEnabled = () => true;

            return new SimpleValueProperty<bool>(getter, null, isFactoryValueEnabled);
        }

        /// <summary>
        /// Handlers are kept by the adapter, so subscriptions survive unbind and rebind.
        /// </summary>
        public void SubscribeCycleHandler(AscanCycleHandler cycleHandler)
        {
            _aScanCycleBusinessPipelineAdapter.SubscribeCycleHandler(cycleHandler);
        }

        public void UnsubscribeCycleHandler(AscanCycleHandler cycleHandler)
        {
            _aScanCycleBusinessPipelineAdapter.UnsubscribeCycleHandler(cycleHandler);
        }

        /// <inheritdoc />
        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            // The configuration is stored first because every initialization step below reads it.
            _modelConfiguration = CreateScanConfiguration<IAScanConfiguration>(scanConfigurationFactory);

            // Registers the adapter under the group ID; UnbindConfiguration removes the same pair.
            _modelConfiguration.EmptyCyclePublisher.Add(TargetGroup.ID, _aScanCycleBusinessPipelineAdapter);

            // Axes must exist before the later steps, because gates, legs, overlays, the grid and
            // the curves all look up DisplayAxes.DataAxes.
            InitializeAxisAndCursors();
            UpdateDisplayAxisPalette();
            UpdateAmplitudeAxisZoom();
            InitializeGates();
            InitializeLegs();
            InitializeGainReferenceOverlays();
            // Runs after InitializeGates because it hands _gates to the adapter as its gate
            // configuration source.
            InitializePipelineAdapter();
            AddReferenceAmplitudeIndicators();
            InitializeGrid();
            InitializeSizingCurves();

            if (ShowPalette)
            {
                RefreshPaletteZoomPanBindings();
            }

            // The scan display offset depends on the inspection patch, so it is skipped when no
            // inspection is set.
            if (_modelConfiguration.Inspection != null)
            {
                UpdateScanDisplayOffset(
                    _modelConfiguration.PatchAxisContainer,
                    TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning,
                    _modelConfiguration.Inspection.InternalPatch.BusinessDataArea,
                    null,
                    _modelConfiguration.CurrentContext,
                    TargetGroup.BusinessPhasedArrayConventionalGroup.GetBeamScanOffsets);
            }

            // The base binding runs after the local setup, and observers are registered last, so
            // no handler fires on a half-built view.
            base.BindToConfiguration();
            RegisterToModelEvents();
        }

        /// <summary>
        /// Returns at once when not bound, so a second call does nothing.
        /// </summary>
        public override void UnbindConfiguration()
        {
            if (_modelConfiguration == null)
            {
                return;
            }

            _modelConfiguration.EmptyCyclePublisher.Remove(TargetGroup.ID, _aScanCycleBusinessPipelineAdapter);
            _legsUpdater.UnbindFromConfiguration();
            _gainReferenceOverlaysUpdater.UnbindFromConfiguration();
            _ascanUltrasoundAxis.UnbindFromConfiguration();
            // Removes the handlers that RegisterToModelEvents attached directly to the palette
            // zoom and pan.
            PaletteZoom.PropertyChanged -= OnPaletteEndValueChanged;
            PalettePan.PropertyChanged -= OnPaletteEndValueChanged;

            _configurationBoundObservers.ForEach(observer => observer.Dispose());
            _configurationBoundObservers.Clear();

            // The curve fields are not cleared, so the next bind reinitializes these same
            // instances instead of creating new ones.
            _tcgCurve?.Dispose();
            _dacCurve?.Dispose();
            foreach (DgsCurve dgsCurve in _dgsCurves)
            {
                dgsCurve.UnbindFromConfiguration();
            }
            
            _sizingCurveDecorator?.Dispose();
            // Gates only stop observing and are kept for the next bind; they are disposed only in
            // Dispose.
            _gates?.StopObserving();

            _modelConfiguration = null;

            _aScanCycleBusinessPipelineAdapter.ClearCache();

            // Axes and cursors are thrown away here and rebuilt from scratch by the next bind.
            DisplayAxes.ClearAndDisposeElements();
            ClearAndDisposeCursors();
            Zoom.UnlinkAll();

            _configurationBoundDisposables.Dispose();

            base.UnbindConfiguration();
        }

        /// <summary>
        /// Throws ArgumentNullException on a null configurator. When AllowEnvelope is set it reads
        /// _modelConfiguration.ShowEnvelope, so in that case it must follow BindToConfiguration.
        /// </summary>
        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            _businessPipelineConfigurator = pipelineConfigurator ?? throw new ArgumentNullException(nameof(pipelineConfigurator));

            ISingleContextAScanConfigurator sapAScan = _businessPipelineConfigurator.SingleContextAScan[AScanRangeViewId, TargetGroup.ID];
            sapAScan.SetPositionCorrectionLevel(UltrasoundPositionCorrectionLevel.SoundPath);
            // Runs after the configurator is stored, because gate synchronization looks up its
            // gate windows through that field.
            ConfigurePipelineGateSynchronization(TargetGroup);

            if (AllowEnvelope)
            {
                sapAScan.SetEnvelopeEnabled(_modelConfiguration.ShowEnvelope.Value);
                // The envelope observer joins the configuration-bound observers, so it is disposed
                // on the next unbind.
                _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowEnvelope, OnShowEnvelopeChanged));
            }

            // The adapter's WriteData becomes the cycle data handler, and the accessor returned is
            // handed back so the adapter can index the sample data.
            IGroupDataAccessor groupDataAccessor = sapAScan.RegisterCycleDataHandler(_aScanCycleBusinessPipelineAdapter.WriteData);
            _aScanCycleBusinessPipelineAdapter.SetAScanSamplesDataIndexAccessor(groupDataAccessor);
        }

        /// <inheritdoc />
        public override bool IsUsing(AxisType type)
        {
            // Only the amplitude and ultrasound axes belong to this view.
            return type == AxisType.Amplitude || type == AxisType.Ultrasound;
        }

        public void OnPixelSizeChanged()
        {
            
        }

        /// <inheritdoc/>
        public void OnPalettesChanged()
        {
            UpdateDisplayAxisPalette();
            UpdateAmplitudeAxisZoom();

            if (ShowPalette)
            {
                RefreshPaletteZoomPanBindings();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is removed before the gates are disposed, so no synchronization
                // event can reach a half-disposed view.
                if (_gates != null)
                {
                    _gates.SynchronizationTypeChanged -= OnGateSynchronizationTypeChanged;
                }
                _gates?.Dispose();
                _ascanUltrasoundAxis.Dispose();
                _disposables.Dispose();
                _dacCurve?.Dispose();
                _tcgCurve?.Dispose();
                _sizingCurveDecorator?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void ConfigurePipelineGateSynchronization(IInternalGroup group)
        {
            // Since this Ascan can change the selected context (via ContextSelectorOrdered), the gates must be synchronized
            // on all contexts, whatever is the current one
            IGateWindowConfigurator gates = _businessPipelineConfigurator?.GateWindows[AScanRangeViewId, group.ID];

            if (gates == null)
            {
                return;
            }

            gates.SetUltrasoundCorrectionType(UltrasoundPositionCorrectionType.SoundPathTime);

            // Keeps every gate whose synchronization is not Pulse. For example, gate 0 on Pulse
            // and gates 1 and 2 on another type give the list {1, 2}.
            List<ushort> gateIdsWithSyncEnabled = group.InternalGates
                .Where(gate => gate.SynchronizationType.Value != GateSynchronizationType.Pulse)
                .Select(gate => (ushort)gate.ID).ToList();

            gates.SwapGateIds(gateIdsWithSyncEnabled);
        }

        /// <summary>
        /// TOFD groups never show legs, whatever ShowLegs says.
        /// </summary>
        private bool GetAreLegsVisible()
        {
            return _modelConfiguration.ShowLegs.Value && !IsTofd;
        }

        private bool GetAreEnabledGatesVisible()
        {
            return _modelConfiguration.ShowGates.Value;
        }

        /// <summary>
        /// Reference gain overlays are hidden when a non-default TCG is active, when DGS is
        /// calibrated, or when DAC is calibrated outside TOFD with a non-JIS curve family; in every
        /// other case they follow IsReferenceGainActivated.
        /// </summary>
        private bool GetAreGainReferenceOverlaysVisible()
        {
            bool isConventional;
            bool isPositiveOffset;

            if (TargetGroup.CalibrationStates.DistanceAttenuationCorrectionCalibrated.Value)
            {
                // A missing conventional setting compares as not TOFD, so it counts as
                // conventional here.
                isConventional = TargetGroup.FormationSettings.Conventional?.Value?.InspectionTechnique.Value != InspectionTechnique.Tofd;
            }
            else
            {
                isConventional = false;
            }

            // Only the JIS curve family clears this flag. Example: JIS with DAC calibrated, no
            // DGS, a default TCG and reference gain on gives a visible overlay.
            isPositiveOffset = TargetGroup.Sizing.Compliance.CurveFamily.Value != CurveFamilyType.JIS;
            
            if (_timeCorrectedGainCurveModel != null && !_timeCorrectedGainCurveModel.IsDefault)
            {
                return false;
            }

            if ((isPositiveOffset && isConventional) || TargetGroup.CalibrationStates.DistanceGainSizingCalibrated.Value)
            {
                return false;
            }

            return TargetGroup.AmplitudeSettings.IsReferenceGainActivated.Value;
        }

        private void InitializeAxisAndCursors()
        {
            IZooms zooms = TargetGroup.Zooms;
            AddDataDisplayAxis(AxisType.Amplitude, zoomPan: zooms.GetZoomPan(AxisType.Amplitude));
            // The limits are applied after the axis exists, because the update targets that axis.
            UpdateAmplitudeAxisLimits();

            InitializeUltrasoundAxis();

            // Cursors exist only when the configuration provides a position pair; the pair is
            // disposed on unbind along with the other configuration-bound items.
            if (_modelConfiguration.TryCreateCursorPositionPair(AxisType.Amplitude, out IPositionPairWithDelta positionPair))
            {
                _configurationBoundDisposables.Add(positionPair);

                CreateAndBindAmplitudeCursor(CursorUsage.Reference,
                    positionPair.Reference);
                CreateAndBindAmplitudeCursor(CursorUsage.Measure, positionPair.Measure);
            }

            Zoom.IsZoomingModeEnabled.Value = _modelConfiguration.ZoomingModeStatus.Value;

            if (ShowPalette)
            {
                CreatePaletteAxis(_modelConfiguration.PalettesState, zooms);
            }
        }

        /// <summary>
        /// Without rectification the axis spans -100 to 100 (start -100, range 200). Otherwise it
        /// spans 0 to AmplitudeAxisRange; for example a range of 100 gives 0 to 100.
        /// </summary>
        private void UpdateAmplitudeAxisLimits()
        {
            (double start, double range) = TargetGroup.AmplitudeSettings.RectificationType.Value == RectificationType.NoRectification
                ? (-100, 200)
                : (0, AmplitudeAxisRange);

            UpdateDataDisplayAxis(AxisType.Amplitude, startValue: start, rangeValue: range);
        }

        /// <summary>
        /// On the first bind the collection is created and its synchronization event subscribed;
        /// later binds only restart observation on the new axis instances.
        /// </summary>
        private void InitializeGates()
        {
            IInternalDisplayAxis horizontalAxis = DisplayAxes.InternalDataAxes[AxisType.Ultrasound];
            IInternalDisplayAxis verticalAxis = DisplayAxes.InternalDataAxes[AxisType.Amplitude];

            if (_gates == null)
            {
                _gates = new SelfUpdatingAScanGateCollection(TargetGroup, horizontalAxis, verticalAxis);
                _gates.SynchronizationTypeChanged += OnGateSynchronizationTypeChanged;
            }
            else
            {
                _gates.StartObserving(TargetGroup, horizontalAxis, verticalAxis);
            }
        }

        /// <summary>
        /// Gates follow specific axis instances, so after the ultrasound axis is rebuilt they are
        /// restarted on the new one. Does nothing before the first bind.
        /// </summary>
        private void UpdateGatesObservers()
        {
            if (_gates == null)
            {
                return;
            }
            _gates.StopObserving();

            IInternalDisplayAxis horizontalAxis = DisplayAxes.InternalDataAxes[AxisType.Ultrasound];
            IInternalDisplayAxis verticalAxis = DisplayAxes.InternalDataAxes[AxisType.Amplitude];

            _gates.StartObserving(TargetGroup, horizontalAxis, verticalAxis);
        }

        /// <summary>
        /// A gate's synchronization type change affects which gate IDs the pipeline syncs and where
        /// the DAC and TCG points fall, so all three are refreshed.
        /// </summary>
        private void OnGateSynchronizationTypeChanged(object sender, EventArgs e)
        {
            ConfigurePipelineGateSynchronization(TargetGroup);
            _dacCurve?.UpdatePoints();
            _tcgCurve?.UpdatePoints();
        }

        /// <summary>
        /// Without a part type or plate thickness, legs cannot be computed, so the list is cleared
        /// and the updater is left unbound.
        /// </summary>
        private void InitializeLegs()
        {
            if (_modelConfiguration.PartType == null || _modelConfiguration.PlateThickness == null)
            {
                _legs.Clear();
            }
            else
            {
                UpdateLegs();
            }
        }

        /// <summary>
        /// Legs are drawn vertically against the ultrasound axis and depend on the specimen, firing
        /// context, correction type and total velocity.
        /// </summary>
        private void UpdateLegs()
        {
            IAxis timeAxis = DisplayAxes.DataAxes[AxisType.Ultrasound].ReferenceAxis;

            _legsUpdater.BindToConfiguration(_legs, timeAxis, Orientation.Vertical,
                _modelConfiguration.Specimen, _modelConfiguration.ShowLegs,
                _modelConfiguration.ShowMultipleLegs,
                _modelConfiguration.CurrentFiringContext,
                TargetGroup.UltrasoundCorrectionType.Value,
                TargetGroup.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity,
                _modelConfiguration.UnitSystem);
        }

        /// <summary>
        /// Overlays are bound horizontally to the amplitude axis, and only when
        /// ShowGainReferenceOverlay is set.
        /// </summary>
        private void InitializeGainReferenceOverlays()
        {
            if (!ShowGainReferenceOverlay)
            {
                return;
            }

            IAxis amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;
            _gainReferenceOverlaysUpdater.BindToConfiguration(_gainReferenceOverlays, amplitudeAxis, Orientation.Horizontal, TargetGroup.AmplitudeSettings);
        }

        /// <summary>
        /// Passes the adapter the percentage mode as a float, the total velocity of the selected
        /// wave type, the metric vertical formation limits and the gate source.
        /// </summary>
        private void InitializePipelineAdapter()
        {
            _aScanCycleBusinessPipelineAdapter.SetPercentageMode(
                (float) _modelConfiguration.PercentageMode.Value);

            IVelocity velocities = TargetGroup.Velocity;
            _aScanCycleBusinessPipelineAdapter.SetVelocity(velocities.WaveTypeVelocities[velocities.WaveType.Value].TotalVelocity);

            _aScanCycleBusinessPipelineAdapter.SetFormationLimits(
                _modelConfiguration.AngleCorrectedBeamFormationPositioningProvider.VerticalAxisInMetricUnit.Start,
                _modelConfiguration.AngleCorrectedBeamFormationPositioningProvider.VerticalAxisInMetricUnit.Range,
                _modelConfiguration.GroupUltrasoundCorrectionType);

            _aScanCycleBusinessPipelineAdapter.SetGateConfigurationSource(_gates);
            _aScanCycleBusinessPipelineAdapter.SetSourceSynchronizationOnI(TargetGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow.SourceSynchronization.Value == AScanSynchronizationType.GateICrossing);
        }

        private void InitializeGrid()
        {
            var grid = Grid;
            if (grid == null)
            {
                return;
            }

            // Grid limits are copied from the axes at bind time; the grid is bound to the
            // configuration for visibility, color and cell counts.
            IAxis ultrasoundAxis = DisplayAxes.DataAxes[AxisType.Ultrasound].ReferenceAxis;
            grid.HorizontalAxisDefinition = new AxisGridDefinition
            {
                AxisReference = ultrasoundAxis,
                Start = ultrasoundAxis.Start,
                End = ultrasoundAxis.End,
                LineStyle = LineStyle.Dot,
                BoundaryLineStyle = LineStyle.Solid
            };

            IAxis amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;

            grid.VerticalAxisDefinition = new AxisGridDefinition
            {
                AxisReference = amplitudeAxis,
                Start = amplitudeAxis.Start,
                End = amplitudeAxis.End,
                LineStyle = LineStyle.Dot,
                BoundaryLineStyle = LineStyle.Solid
            };

            grid.BindVisibility(_modelConfiguration.ShowGrid);
            grid.BindColor(_modelConfiguration.GridColor);
            
            grid.BindHorizontalCellQuantity(_modelConfiguration.UltrasoundCellQuantity);
            grid.BindVerticalCellQuantity(_modelConfiguration.AmplitudeCellQuantity);
        }

        /// <summary>
        /// Only the current sizing type is set up. DGS clears the decorator's curve, and any other
        /// type leaves the decorator as it was.
        /// </summary>
        private void InitializeSizingCurves()
        {
            switch (TargetGroup.Sizing.SizingType.Value)
            {
                case SizingType.TimeCorrectedGain:
                    InitializeTcg();
                    _sizingCurveDecorator.SetSizingCurve(_tcgCurve);
                    break;

                case SizingType.DistanceAttenuationCorrection:
                    InitializeDac();
                    _sizingCurveDecorator.SetSizingCurve(_dacCurve);
                    break;

                case SizingType.DistanceGainSizing:
                    UpdateDgsCurves();
                    _sizingCurveDecorator.SetSizingCurve(null);
                    break;
            }
        }

        /// <summary>
        /// The first call creates the TCG curve; later calls reinitialize the same instance with
        /// the current axes and model.
        /// </summary>
        private void InitializeTcg()
        {
            _timeCorrectedGainCurveModel = _modelConfiguration.CurrentFiringContext.Value.TimeCorrectedGainCurve;

            IAxis amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;
            IAxis timeAxis = DisplayAxes.DataAxes[AxisType.Ultrasound].ReferenceAxis;

            if (_tcgCurve == null)
            {
                _tcgCurve = new TcgCurve(_timeCorrectedGainCurveModel, timeAxis, amplitudeAxis, _areGainReferenceOverlaysVisibleProperty, TargetGroup.CurveCompliance, TargetGroup.AmplitudeSettings.ReferenceAmplitude, TargetGroup);
            }
            else
            {
                _tcgCurve.Initialize(_timeCorrectedGainCurveModel, timeAxis, amplitudeAxis, _areGainReferenceOverlaysVisibleProperty, TargetGroup.CurveCompliance, TargetGroup.AmplitudeSettings.ReferenceAmplitude, TargetGroup);
            }

            _tcgCurve.SetAScanSynchroOnICrossing(TargetGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow.SourceSynchronization.Value == AScanSynchronizationType.GateICrossing);
        }

        /// <summary>
        /// Reuses an existing DAC curve and reinitializes it with the current context's DAC model,
        /// the axes, unit and amplitude converters, the sync mode and the selected sizing point.
        /// </summary>
        private void InitializeDac()
        {
            IReadOnlySizingCurve sizingCurveModel = _modelConfiguration.CurrentFiringContext.Value.DistanceAmplitudeCorrection;

            IAxis timeAxis = DisplayAxes.DataAxes[AxisType.Ultrasound].ReferenceAxis;
            IAxis amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;
            IUnitConverter<double> ultrasoundAxisUnitConverter = TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().InternalAScanWindow.UltrasoundUnitTypeSettings.SizingUnitConverter;
            var amplitudeConverter = new AmplitudeRatioToAmplitudeConverter(TargetGroup.AmplitudeSettings.ReferenceAmplitude);
            bool isOnISynchronized = TargetGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow.SourceSynchronization.Value == AScanSynchronizationType.GateICrossing;

            _dacCurve = _dacCurve ?? new DacCurve();
            var compliance = TargetGroup.CurveCompliance;
            _dacCurve.Initialize(sizingCurveModel, timeAxis, amplitudeAxis, ultrasoundAxisUnitConverter, amplitudeConverter, isOnISynchronized, compliance, TargetGroup.Sizing.SelectedSizingPointIndex, TargetGroup.AmplitudeSettings.ReferenceAmplitude, TargetGroup);
        }

        /// <summary>
        /// Does nothing unless the group uses DGS sizing. Each of the four curves is rebound to the
        /// DGS model of the current firing context and the A-scan window of the selected context.
        /// </summary>
        private void UpdateDgsCurves()
        {
            if (TargetGroup.Sizing.SizingType.Value != SizingType.DistanceGainSizing)
            {
                return;
            }

            var compliance = TargetGroup.CurveCompliance;
            var distanceGainSizingCurve = _modelConfiguration.CurrentFiringContext.Value.DistanceGainSizing;
            int contextId = TargetGroup.InternalContexts.ContextSelector.SelectedContextID.Value;
            var ascanWindow = TargetGroup.BusinessPhasedArrayConventionalGroup.Contexts[contextId].AscanWindow;
            IAxis timeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;

            foreach (DgsCurve dgsCurve in _dgsCurves)
            {
                dgsCurve.BindToConfiguration(compliance, distanceGainSizingCurve, ascanWindow, timeAxis);
            }
        }

        /// <summary>
        /// Each trigger goes into _configurationBoundObservers, so it lives only until unbind; the
        /// palette handlers are attached directly and detached explicitly in UnbindConfiguration.
        /// </summary>
        private void RegisterToModelEvents()
        {
            _configurationBoundObservers.Add(
                        PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.CurrentFiringContext, OnCurrentContextChanged));

            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _modelConfiguration.GroupUltrasoundCorrectionType, OnGroupUltrasoundCorrectionTypeChanged));

            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _modelConfiguration.PercentageMode, OnPercentageModeChanged));

            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _modelConfiguration.ZoomingModeStatus, OnZoomingModeStatusChanged));

            _configurationBoundObservers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.AmplitudeSettings.RectificationType,
                    OnRectificationTypeChanged));

            PaletteZoom.PropertyChanged += OnPaletteEndValueChanged;
            PalettePan.PropertyChanged += OnPaletteEndValueChanged;

            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowLegs, OnShowLegsChanged));
            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowGates, OnShowGatesChanged));
            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.AmplitudeSettings.IsReferenceGainActivated, OnIsReferenceGainActivatedChanged));
            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.CurveCompliance.CurveFamily, OnComplianceCurveFamilyChanged));
            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow.SourceSynchronization, OnAScanSourceSynchronizationChanged));

            // Element aperture and skew are observed only for linear formation.
            if (TargetGroup.FormationSettings.Type.Value == FormationType.Linear)
            {
                _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.FormationSettings.Linear.Value.ElementAperture, OnElementApertureChange));
                _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.SourceProbeAssembly.Value.MechanicalSettings.SkewAngle, OnSkewChanged));
            }
        }

        /// <summary>
        /// An aperture change moves the beam offsets, so the scan display offset is recomputed when
        /// an inspection exists.
        /// </summary>
        private void OnElementApertureChange(int element)
        {
            // Update patch location
            if (_modelConfiguration.Inspection != null)
            {
                UpdateScanDisplayOffset(
                    _modelConfiguration.PatchAxisContainer,
                    TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning,
                    _modelConfiguration.Inspection.InternalPatch.BusinessDataArea,
                    null,
                    _modelConfiguration.CurrentContext,
                    TargetGroup.BusinessPhasedArrayConventionalGroup.GetBeamScanOffsets);
            }
        }

        /// <summary>
        /// Recalculates the calibration curves only for one-line scans.
        /// </summary>
        private void OnSkewChanged(double skew)
        {
            if (_modelConfiguration.Inspection.Type.Value == InspectionType.OneLineScan)
            {
                UpdateCalibrationCurves();
            }
        }

        private void OnComplianceCurveFamilyChanged(CurveFamilyType curveFamily)
        {
            _areGainReferenceOverlaysVisibleProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The sync mode is pushed to the adapter and both curves, then the ultrasound axis is
        /// rebuilt before the gates restart, so the gates observe the new axis.
        /// </summary>
        private void OnAScanSourceSynchronizationChanged(AScanSynchronizationType aScanSynchronization)
        {
            bool onI = aScanSynchronization == AScanSynchronizationType.GateICrossing;
            _aScanCycleBusinessPipelineAdapter.SetSourceSynchronizationOnI(onI);
            _tcgCurve?.SetAScanSynchroOnICrossing(onI);
            _dacCurve?.SetAScanSynchroOnICrossing(onI);
            UpdateUltrasoundAxis();
            UpdateGatesObservers();
            ConfigurePipelineGateSynchronization(TargetGroup);
        }

        private void OnShowLegsChanged(bool showLegs)
        {
            _areLegsVisibleProperty.NotifyValuePropertyChanged();
        }

        private void OnShowGatesChanged(bool showGates)
        {
            _areGatesVisibleProperty.NotifyValuePropertyChanged();
        }

        private void OnIsReferenceGainActivatedChanged(bool isReferenceGainActivated)
        {
            _areGainReferenceOverlaysVisibleProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Rectification changes the amplitude range, for example from 0..AmplitudeAxisRange to
        /// -100..100, so both axis limits are updated; the palette axis is rebuilt only when a
        /// palette is shown.
        /// </summary>
        private void OnRectificationTypeChanged(RectificationType rectificationType)
        {
            UpdateAmplitudePaletteAxisLimits(DisplayAxes);
            UpdateAmplitudeAxisLimits();

            if (!ShowPalette)
            {
                return;
            }

            RefreshPaletteZoomPanBindings();
            CreatePaletteAxis(_modelConfiguration.PalettesState, TargetGroup.Zooms);
            UpdateDisplayAxisPalette();
        }

        /// <summary>
        /// Binds the ultrasound axis model to the A-scan window and unit settings, then copies its
        /// start and range to the display axis, colored by correction type.
        /// </summary>
        private void UpdateUltrasoundAxis(UltrasoundCorrectionType correctionType)
        {
            IAScanWindow ascanWindow = (TargetGroup.BusinessGroup as IPhasedArrayConventionalContextGroup)?.AScanWindow;

            IInternalUltrasoundUnitTypeSettings unitTypeSettings = TargetGroup?.InternalFormationSettings?.GetInternalUltrasoundFormation()?.InternalAScanWindow?.UltrasoundUnitTypeSettings;
            _ascanUltrasoundAxis.BindToConfiguration(ascanWindow, unitTypeSettings);

            Color color = ColorUtils.GetUltrasoundAxisColor(correctionType).Color;

            bool showAxisTicks = _modelConfiguration.ShowAxisTicks;
            UpdateDataDisplayAxis(AxisType.Ultrasound, _ascanUltrasoundAxis.Start, _ascanUltrasoundAxis.Range, color: color, showTicks: showAxisTicks);
        }

        /// <summary>
        /// With a tolerance set, two lines are drawn, built with factors 1 and -1 around the
        /// reference amplitude; without one, a single line sits at the reference amplitude.
        /// </summary>
        private void AddReferenceAmplitudeIndicators()
        {
            if (!AreReferenceAmplitudeIndicatorsVisible.Value)
            {
                return;
            }

            IAxis amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;

            if (_modelConfiguration.ReferenceAmplitudeTolerance != null)
            {
                // Two reference lines must be visible when a tolerance is set, one on each side of the reference amplitude
                var minTol = new NumericPropertyWithTolerance(
                    _modelConfiguration.ReferenceAmplitude, _modelConfiguration.ReferenceAmplitudeTolerance, 1);
                var referenceAmplitudeIndicatorWithMinTolerance =
                    new ReferenceAmplitudeIndicator(amplitudeAxis, minTol);

                var maxTol = new NumericPropertyWithTolerance(
                    _modelConfiguration.ReferenceAmplitude, _modelConfiguration.ReferenceAmplitudeTolerance, -1);
                var referenceAmplitudeIndicatorWithMaxTolerance =
                    new ReferenceAmplitudeIndicator(amplitudeAxis, maxTol);

                // The tolerance properties are kept in _disposables, which is emptied only by
                // Dispose.
                _disposables.Add(minTol);
                _disposables.Add(maxTol);
                AddReferenceAmplitudeIndicator(referenceAmplitudeIndicatorWithMinTolerance);
                AddReferenceAmplitudeIndicator(referenceAmplitudeIndicatorWithMaxTolerance);
            }
            else
            {
                // One reference line is visible, at the reference amplitude
                var referenceAmplitudeIndicator = new ReferenceAmplitudeIndicator(amplitudeAxis, _modelConfiguration.ReferenceAmplitude);
                AddReferenceAmplitudeIndicator(referenceAmplitudeIndicator);
            }
        }

        /// <summary>
        /// Adds one vertical indicator per echo position and records it so RemoveAllEchoPositions
        /// can remove it later.
        /// </summary>
        private void AddPositionIndicators()
        {
            if (!ArePositionIndicatorsVisible.Value)
            {
                return;
            }

            IAxis positionAxis = DisplayAxes.DataAxes[AxisType.Ultrasound].ReferenceAxis;

            foreach (INumericProperty<double> echoPosition in _modelConfiguration.EchoPositions)
            {
                var positionIndicator = new PositionIndicator(positionAxis, Orientation.Vertical, echoPosition);
                _echoPositionIndicators.Add(positionIndicator);
                AddPositionIndicator(positionIndicator);
            }
        }

        /// <summary>
        /// A correction type change alters the axis scaling, so the axis is rebuilt, the gates
        /// restarted on it and cursor visibility updated.
        /// </summary>
        private void OnGroupUltrasoundCorrectionTypeChanged(UltrasoundCorrectionType correctionType)
        {
            UpdateUltrasoundAxis();
            UpdateGatesObservers();
            UpdateCursorVisibility();
        }

        /// <summary>
        /// A new firing context brings its own TCG, DAC and DGS models.
        /// </summary>
        private void OnCurrentContextChanged(IContext currentContext)
        {
            UpdateCalibrationCurves();
        }

        private void OnPercentageModeChanged(double percentageMode)
        {
            _aScanCycleBusinessPipelineAdapter.SetPercentageMode((float)percentageMode);
        }

        /// <summary>
        /// Does nothing until ConfigurePipeline has stored a configurator.
        /// </summary>
        private void OnShowEnvelopeChanged(bool showEnvelope)
        {
            _businessPipelineConfigurator?.SingleContextAScan[AScanRangeViewId, TargetGroup.ID]?.SetEnvelopeEnabled(showEnvelope);
        }

        private void OnZoomingModeStatusChanged(bool zoomingModeStatus)
        {
            Zoom.IsZoomingModeEnabled.Value = zoomingModeStatus;
        }

        /// <summary>
        /// Palette zoom and pan drive the amplitude axis zoom.
        /// </summary>
        private void OnPaletteEndValueChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateAmplitudeAxisZoom();
        }

        private void CreateAndBindUltrasoundCursor(CursorUsage usage, INumericProperty<double> source)
        {
            IInternalDisplayAxis ultrasoundAxis = DisplayAxes.InternalDataAxes[AxisType.Ultrasound];
            if (!_cursorFactory.TryCreate(ultrasoundAxis, usage, source, out IInternalCursor cursor))
            {
                return;
            }

            // For TOFD with a receiver, cursor labels get a TOFD converter along with the wedge
            // delay calibration state, which is handed over as the condition for applying it.
            if (TargetGroup.InternalFormationSettings.IsFormationTofd() &&
                TargetGroup.SourceProbeAssembly.Value.HasReceiver)
            {
                TofdMeasurementValueConverter converter =
                    TofdMeasurementValueConverterFactory.Create(TargetGroup);

                IValueProperty<bool> applyTofdConverter = TargetGroup.CalibrationStates.TofdWedgeDelayCalibrated;
                cursor.SetLabelValueConverter(converter, UltrasoundColors.CursorLabelColorForTofd, applyTofdConverter);
            }

            AddCursor(cursor);
        }

        private void CreateAndBindAmplitudeCursor(CursorUsage usage, INumericProperty<double> source)
        {
            IInternalDisplayAxis amplitudeAxis = DisplayAxes.InternalDataAxes[AxisType.Amplitude];
            if (!_cursorFactory.TryCreate(amplitudeAxis, usage, source, out IInternalCursor cursor))
            {
                return;
            }

            AddCursor(cursor);
        }

        /// <summary>
        /// No-op while unbound. The axis, its cursors and the echo indicators are removed before
        /// the rebuild, and legs are rebuilt afterwards because they are bound to the time axis.
        /// </summary>
        private void UpdateUltrasoundAxis()
        {
            if (_modelConfiguration == null)
            {
                return;
            }

            UnLinkAndRemoveAxisThenRemoveCursors(AxisType.Ultrasound);
            RemoveAllEchoPositions();

            InitializeUltrasoundAxis();
            InitializeLegs();
        }

        private void RemoveAllEchoPositions()
        {
            foreach (PositionIndicator echoPosition in _echoPositionIndicators)
            {
                RemoveAndDisposePositionIndicator(echoPosition);
            }

            _echoPositionIndicators.Clear();
        }

        /// <summary>
        /// True depth scales the axis by the angle-corrected vertical axis; other correction types
        /// use an unscaled axis.
        /// </summary>
        private void InitializeUltrasoundAxis()
        {
            IZooms zooms = TargetGroup.Zooms;

            UltrasoundCorrectionType correctionType = _modelConfiguration.GroupUltrasoundCorrectionType.Value;
            IZoomPan zoomPan = zooms.GetZoomPan(AxisType.Ultrasound);

            IInternalDisplayAxis ultrasoundAxis = correctionType == UltrasoundCorrectionType.TrueDepth
                ? AddDataDisplayAxis(
                    AxisType.Ultrasound,
                    scalingAxis: _modelConfiguration.AngleCorrectedBeamFormationPositioningProvider.VerticalAxis,
                    zoomPan: zoomPan)
                : AddDataDisplayAxis(
                    AxisType.Ultrasound,
                    zoomPan: zoomPan);

            CreateAndBindUltrasoundCursors();

            // Limits and color are set after the cursors are created, and the position indicators
            // are added last.
            UpdateUltrasoundAxis(correctionType);
            AddPositionIndicators();

            IAxis amplitudeAxis = DisplayAxes.DataAxes[AxisType.Amplitude].ReferenceAxis;
            // The TCG curve holds the old axis instance, so it is reinitialized on the new one;
            // this is skipped when no TCG curve exists yet.
            _tcgCurve?.Initialize(_timeCorrectedGainCurveModel, ultrasoundAxis.ReferenceAxis, amplitudeAxis, _areGainReferenceOverlaysVisibleProperty, TargetGroup.CurveCompliance, TargetGroup.AmplitudeSettings.ReferenceAmplitude, TargetGroup);
        }

        /// <summary>
        /// The measure cursor is created before the reference cursor; the position pair is disposed
        /// on unbind.
        /// </summary>
        private void CreateAndBindUltrasoundCursors()
        {
            if (_modelConfiguration.TryCreateCursorPositionPair(AxisType.Ultrasound, out IPositionPairWithDelta positionPair))
            {
                _configurationBoundDisposables.Add(positionPair);

                CreateAndBindUltrasoundCursor(CursorUsage.Measure, positionPair.Measure);
                CreateAndBindUltrasoundCursor(CursorUsage.Reference, positionPair.Reference);
            }
        }

        /// <summary>
        /// Does nothing when no palette is shown or no axis exists for the active palette type.
        /// </summary>
        private void UpdateDisplayAxisPalette()
        {
            if (!ShowPalette)
            {
                return;
            }

            if (!DisplayAxes.InternalPaletteAxes.TryGetValue(ActivePaletteType, out IInternalDisplayAxis paletteAxis))
            {
                return;
            }

            paletteAxis.InternalElements.SetModelPalette(ActivePalette.Value);
        }

        /// <summary>
        /// Skipped for TOFD. Zoomed limits are computed from 0..AmplitudeAxisRange with the palette
        /// zoom and pan factors.
        /// </summary>
        private void UpdateAmplitudeAxisZoom()
        {
            if (IsTofd)
            {
                return;
            }

            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(0, AmplitudeAxisRange, PaletteZoom.Value, PalettePan.Value, out double bottomZoom, out double topZoom);
            // IsZoomable is opened only while ZoomEnd is written and then closed again.
            AmplitudeAxisZoom.IsZoomable = true;
            AmplitudeAxisZoom.ZoomEnd.Value = topZoom;
            AmplitudeAxisZoom.IsZoomable = false;
            // Lockable only when the top limit matches the full range, that is, when no palette
            // zoom is in effect.
            AmplitudeAxisZoom.IsLockable.Value = Comparison.AreApproximatelyEqual(topZoom, AmplitudeAxisRange);
        }

        /// <summary>
        /// Swaps in the current context's TCG and DAC models, rebinds the DGS curves and
        /// re-evaluates overlay visibility, since that depends on the TCG model.
        /// </summary>
        private void UpdateCalibrationCurves()
        {
            _timeCorrectedGainCurveModel = _modelConfiguration.CurrentFiringContext.Value.TimeCorrectedGainCurve;
            _tcgCurve?.SetCurveModel(_timeCorrectedGainCurveModel);

            _dacCurve?.SetSizingCurve(_modelConfiguration.CurrentFiringContext.Value.DistanceAmplitudeCorrection);

            UpdateDgsCurves();
            _areGainReferenceOverlaysVisibleProperty.NotifyValuePropertyChanged();
        }
    }
}
