/*
 * Drives a sectorial scan view: BindToConfiguration builds the scan configuration, creates the
 * probe and ultrasound display axes with their cursor pairs, then binds the legs, gates, context
 * cursor, weld, center lines, TCG cursor and geometry overlays onto those axes before subscribing
 * to model events. The probe axis is Index or Scan depending on whether the probe skew angle is
 * index aligned, and a skew change rebuilds that axis and its cursors. _currentConfig,
 * _probeAxisType and _probeAxisWithoutOffset are shared state that nearly every handler reads, so
 * BindToConfiguration must run before ConfigurePipeline, ScanDataCount or any event handler.
 * UnbindConfiguration undoes each subscription and disposes everything the bind created, and
 * returns early if the view was never bound. When DebugOptions.DisableSScan is set, neither
 * binding nor pipeline configuration does anything.
 */
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Layout.Overlays.PolylineCursor;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
using IContext = Minoza.Model.UltrasoundTechnology.IContext;

namespace Minoza.Model.Layout.Scans
{
	/// <summary>
	/// Sectorial scan view model; all its configuration state lives between a BindToConfiguration
	/// call and the matching UnbindConfiguration call.
	/// </summary>
	internal sealed class SScan : SurfaceScanBase, IFormationScan, ISurfaceScan, IScan, IConfigurableScan, IDisposable
	{
		// Values set at bind configuration.
		private ISectorialScanConfiguration _currentConfig;
        /// <summary>
        /// Non-null only between bind and unbind, so UnbindConfiguration treats it as the "is
        /// bound" flag; it is also replaced when the contexts collection changes.
        /// </summary>
        private IChoiceProperty<UltrasoundCorrectionType> _groupUltrasoundCorrectionType;
		private IBusinessPipelineConfigurator _businessPipelineConfigurator;
		/// <summary>
		/// Wraps the target group's contexts; its collection change event resynchronizes the
		/// context cursor, and it is disposed at unbind.
		/// </summary>
		private ContextsWrapper _contextsWrapper;

        /// <summary>
        /// Has no stored value: its getter reads _currentConfig.ShowGates each time, and
        /// OnShowGatesChanged raises the change notification.
        /// </summary>
        private readonly SimpleValueProperty<bool> _areGatesVisibleProperty;

        // Contains elements that need to be disposed at unbind configuration.
        private readonly List<PropertyChangeActionTrigger> _configurationBoundObservers = new List<PropertyChangeActionTrigger>();

		// Cursors type that depends on the skew angle.
		private AxisType _probeAxisType;

		// Cursors that depends on the skew angle.
		private Minoza.Model.Layout.Overlays.Cursors.TwoDimensionalCursor _contextCursor;

		// Keeps track of the sscan provider to unsubscribe from when unbinding.
		private IBeamFormationPositioningProvider _lastSubscribedFormationProvider;

		// Contains the leg graphical elements.
		private readonly LocalObservableList<TwoDimensionalCursor> _legs = new LocalObservableList<TwoDimensionalCursor>(null);
        /// <summary>
        /// Same pattern as the gates property, backed by _currentConfig.ShowLegs through
        /// GetAreLegsVisible.
        /// </summary>
        private readonly SimpleValueProperty<bool> _areLegsVisibleProperty;

        // Updates the leg graphical elements.
		private readonly SScanLegsUpdater _legsUpdater = new SScanLegsUpdater();

		// Contains the gates of the sscan
		private readonly GatesOverlay _gatesOverlay = new GatesOverlay(true, false);

		// Contains the weld graphical element.
		private readonly WeldOverlayHelper _weldOverlayHelper = new WeldOverlayHelper();

		// Allows us to unsubscribe to context observers.
		private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();

		// Represents the axis with no offsets of the probe.
		// Used to link with other probes that do not have the same offset as this probe.
		private IInternalDisplayAxis _probeAxisWithoutOffset;

		// Represents the visible center line.
		private readonly CenterLine _centerLine = new CenterLine();

		// Represents the visible tcg section index.
		private readonly TcgSectionIndexCursor _tcgSectionIndexCursor = new TcgSectionIndexCursor();

		// Represents the hidden ultrasound center line.
		private readonly UltrasoundCenterLine _ultrasoundCenterLine = new UltrasoundCenterLine();

		// All the sscan overlays.
		private readonly SScanOverlays _sScanOverlaysSScan = new SScanOverlays();

		// Ruler on the index axis of the sscan.
		private readonly SscanIndexAxis _sscanIndexAxis = new SscanIndexAxis();

        // Virtual probe aperture binder.
        private VirtualProbeApertureAxisBinder _vpaAxisBinder;

        // Factories.
        private readonly IDisplayAxisFactory _displayAxisFactory;

        public IValueProperty<bool> AreEnabledGatesVisible => _areGatesVisibleProperty;

        public IObservableReadOnlyList<ITwoDimensionalCursor> Legs => _legs;

        public IValueProperty<bool> AreLegsVisible => _areLegsVisibleProperty;

        public ITwoDimensionalCursor ContextCursor => _contextCursor;

        public IObservableReadOnlyList<ITwoDimensionalGate> Gates => _gatesOverlay.Gates;

        public IChoiceProperty<RectificationType> RectificationTypeChoiceProperty => TargetGroup.AmplitudeSettings.RectificationType;

        public IPolylineCursor CenterLine => _centerLine;

        public IPolylineCursor TcgIndexLine => _tcgSectionIndexCursor;

        public IWeldOverlay WeldOverlay => _weldOverlayHelper.WeldOverlay;

        public IValueProperty<bool> IsWeldOverlayVisible => _weldOverlayHelper.IsWeldOverlayVisible;

        public  bool IsUsingPipeline => true;

        public INumericProperty<double> XAxisStart => _sscanIndexAxis.Start;

        public INumericProperty<double> XAxisRange => _sscanIndexAxis.Range;

        /// <summary>
        /// Only valid while bound, because UnbindConfiguration clears and disposes every display
        /// axis.
        /// </summary>
        public IAxis YAxis => DisplayAxes.InternalDataAxes[AxisType.Ultrasound].ReferenceAxis;

        /// <summary>
        /// Represents the dgs correction option of the sizing.
        /// We have our own because we want the change to happen on the sscan only.
        /// </summary>
        public bool ApplySscanDgsCorrection => TargetGroup.BusinessPhasedArrayConventionalGroup.ApplySscanDgsCorrection;

        /// <summary>
        /// Requires a bound configuration whose Inspection is not null; it reads the scan axis
        /// count of the inspection's data area.
        /// </summary>
        public override int ScanDataCount => _currentConfig.Inspection.InternalPatch.BusinessDataArea.ScanAxis.Count;

        // Sscan overlays to show in front of sscan.
        public IGeometryOverlays GeometryOverlaysSScan => _sScanOverlaysSScan;

        /// <summary>
        /// Example: NoRectification yields PaletteType.RF, while any other rectification value,
        /// such as a full-wave one, yields PaletteType.Amplitude.
        /// </summary>
        public override PaletteType ActivePaletteType
        {
            get
            {
                // RF rectification uses the RF palette; every other rectification uses the
                // zero-to-one palette.
                if (RectificationTypeValue == RectificationType.NoRectification)
                {
                    return PaletteType.RF;
                }

                return PaletteType.Amplitude;
            }
        }

        /// <summary>
        /// Returns null when no target group is set, thanks to the null-conditional access.
        /// </summary>
        public IFormationPositionsProvider FormationPositionsProvider => TargetGroup?.BusinessGroup;

        // Show Vpa axis. Used to display linear PA VPa in linear sscan view.
        internal bool ShowVpaAxis { get; set; }

        /// <summary>
        /// The visibility properties are created here so their getters exist before any bind and
        /// report false until _currentConfig is set; the ultrasound center line is added as a
        /// polyline cursor once for the object's lifetime rather than on every bind.
        /// </summary>
        public SScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand) : base(displayAxisFactory, cursorFactory, zoomCommand, null)
		{
			_displayAxisFactory = displayAxisFactory ?? throw new ArgumentNullException(nameof(displayAxisFactory));
            _areLegsVisibleProperty = InitializeAreLegsVisible();
            _areGatesVisibleProperty = InitializeAreGatesVisible();

            AddPolylineCursor(_ultrasoundCenterLine);
        }

        /// <summary>
        /// The getter reads the live configuration each time, so a changed ShowLegs value becomes
        /// visible as soon as OnShowLegsChanged notifies listeners.
        /// </summary>
        private SimpleValueProperty<bool> InitializeAreLegsVisible()
        {
            Func<bool> getter = GetAreLegsVisible;
            return new SimpleValueProperty<bool>(getter, null, () => true, UnitType.None, default(Color), null);
        }

        private SimpleValueProperty<bool> InitializeAreGatesVisible()
        {
            Func<bool> getter = GetAreEnabledGatesVisible;
            return new SimpleValueProperty<bool>(getter, null, () => true, UnitType.None, default(Color), null);
        }

        #region Binding
        /// <summary>
        /// The order is significant: configuration and providers first, then axes, then overlays
        /// that read those axes, then event subscriptions whose handlers touch the overlays.
        /// </summary>
        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
		{
			if (DebugOptions.DisableSScan)
			{
				return;
			}

			_currentConfig = CreateScanConfiguration<ISectorialScanConfiguration>(scanConfigurationFactory);
            _groupUltrasoundCorrectionType = TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().AScanWindow.UltrasoundCorrectionType;
			_contextsWrapper = new ContextsWrapper(TargetGroup);
            // Kept so UnbindConfiguration can detach the FormationChanged handler from the same
            // provider that RegisterToModelEvents subscribed to.
            _lastSubscribedFormationProvider = _currentConfig.AngleCorrectedBeamFormationPositioningProvider;

            // Creates _probeAxisWithoutOffset and the ultrasound display axis, which every
            // following step reads.
            InitializeAxisAndCursors();
            CreatePaletteAxis(_currentConfig.PalettesState);

            // THIS MUST BE DONE BEFORE OTHERS RELY ON ULTRASOUND AXIS.
            IInternalAxis ultrasoundAxis = DisplayAxes.InternalDataAxes[AxisType.Ultrasound].InternalReferenceAxis;

            InitializeLegs(ultrasoundAxis);
            InitializeGatesOverlay(DisplayAxes.InternalDataAxes[AxisType.Ultrasound]);
            InitializeContextCursor();
            // Must follow InitializeContextCursor, because it writes into the cursor's segments
            // and would fail on a null cursor.
            SynchronizeContextCursorPosition();
            InitializeWeldOverlay(ultrasoundAxis);
			// Subscriptions come after the overlays exist, because the handlers update the context
			// cursor, center line and weld overlay.
			RegisterToModelEvents();

			// Applies the current cursor and label visibility once at bind time; later changes
			// arrive through the triggers registered in RegisterToModelEvents.
			UpdateCursorsVisibility(_currentConfig.ShowCursors.Value);
			UpdateCursorLabelsVisibility(_currentConfig.ShowCursorValues.Value);

			InitializeCenterLine(ultrasoundAxis);

			// The TCG section index cursor is only bound when the configuration has a TCG section.
			if (_currentConfig.TcgSection != null)
			{
				InitializeTcgSectionIndexCursor();
			}

            InitializeUltrasoundCenterLine();
            InitializeSScanOverlays(ultrasoundAxis);

            // The display offset needs the inspection's data area, so it is skipped without an
            // inspection; OnElementApertureChange repeats the same call.
            if (_currentConfig.Inspection != null)
            {
                UpdateScanDisplayOffset(_currentConfig.PatchAxisContainer, TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning, _currentConfig.Inspection.InternalPatch.BusinessDataArea,
                    null, _currentConfig.CurrentContext, TargetGroup.BusinessPhasedArrayConventionalGroup.GetBeamScanOffsets);
            }

            // Finishes with the parameterless base bind.
            BindToConfiguration();
        }

        /// <summary>
        /// A TCG section takes priority over a merged B-scan window; with neither, the overlays
        /// stay unbound.
        /// </summary>
        private void InitializeSScanOverlays(IAxis ultrasoundAxis)
		{
            // Reads the count at call time, so the overlays always see the current number of
            // contexts rather than the count at bind.
            int CountextCountGetter() => TargetGroup.InternalContexts.Count;

            IBeamFormationPositioningProvider provider = TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().AngleCorrectedBeamFormationPositioningProvider;

            if (_currentConfig.TcgSection != null)
            {
                _sScanOverlaysSScan.BindToConfiguration(_probeAxisWithoutOffset.ReferenceAxis, ultrasoundAxis, _currentConfig.TcgSection, provider, CountextCountGetter);
            }
            else if (TargetGroup.MergedBScanWindow != null)
            {
                _sScanOverlaysSScan.BindToConfiguration(_probeAxisWithoutOffset.ReferenceAxis, ultrasoundAxis, TargetGroup.MergedBScanWindow, provider, CountextCountGetter);
            }
        }

        private void InitializeCenterLine(IAxis ultrasoundAxis)
		{
			// The center line is drawn against the offset-free probe axis, which lets it line up
			// with probes that have other offsets.
			_centerLine.BindToConfiguration(_probeAxisWithoutOffset.ReferenceAxis, ultrasoundAxis, _currentConfig.InternalSpecimen, TargetGroup.FormationSettings, TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().AngleCorrectedBeamFormationPositioningProvider,
				TargetGroup.SourceProbeAssembly.Value.Pulser, _currentConfig.ShowCenterLine, _currentConfig.UnitSystem.Value);
		}

		private void InitializeTcgSectionIndexCursor()
		{
			// Takes the group's gate at index 1 as the gate the TCG index cursor follows.
			var gate = TargetGroup.Gates[1];
			ITcgSection tcgSection = _currentConfig.TcgSection;
			if (tcgSection != null)
			{
				_tcgSectionIndexCursor.BindToConfiguration(_probeAxisWithoutOffset.ReferenceAxis, tcgSection, gate);
			}
		}

        private void InitializeUltrasoundCenterLine()
		{
			// Uses the business group's angle-corrected provider depth axis, not the display
			// ultrasound axis created during bind.
			IReadOnlyAxis ultrasoundAxis = TargetGroup.BusinessPhasedArrayConventionalGroup.AngleCorrectedBeamFormationPositioningProvider.DepthAxis;
            _ultrasoundCenterLine.BindToConfiguration(ultrasoundAxis);
        }

		/// <summary>
		/// Teardown mirrors the bind: event handlers are detached first, then helpers are unbound
		/// and disposed, and axes, cursors and zoom links are cleared last. Setting
		/// _groupUltrasoundCorrectionType to null makes a second call return immediately.
		/// </summary>
		public override void UnbindConfiguration()
		{
			if (_groupUltrasoundCorrectionType == null)
			{
				return;
			}

            TargetGroup.BusinessPhasedArrayConventionalGroup.ApplySscanDgsCorrectionChanged -= OnSizingApplySscanDgsCorrectionChanged;
            if (_currentConfig.StateMachine != null)
			{
				_currentConfig.StateMachine.StateChanged -= OnStateChanged;
			}

			_legsUpdater.UnbindFromConfiguration();
			_ultrasoundCenterLine.UnbindFromConfiguration();

            if (_lastSubscribedFormationProvider != null)
			{
				_lastSubscribedFormationProvider.FormationChanged -= HandlePositioningProviderFormationChanged;
				_lastSubscribedFormationProvider = null;
			}

            _probeAxisWithoutOffset?.Dispose();
			_sscanIndexAxis.UnbindFromConfiguration();
			if (_contextsWrapper != null)
			{
				_contextsWrapper.Contexts.CollectionChanged -= OnContextsCollectionChanged;
			}

			// Disposing each trigger stops the property callbacks; clearing the list leaves it
			// empty for the next bind.
			_configurationBoundObservers.ForEach(observer => observer.Dispose());
			_configurationBoundObservers.Clear();
			_configurationBoundDisposables.Dispose();

			_gatesOverlay.UnbindConfiguration();
			_weldOverlayHelper.UnbindConfiguration();
			_centerLine.UnbindFromConfiguration();
			_sScanOverlaysSScan.UnbindToConfiguration();
			_tcgSectionIndexCursor.UnBindFromConfiguration();
			_contextsWrapper?.Dispose();

			// The cursor is set to null so the next InitializeContextCursor creates a fresh one
			// instead of updating a disposed one.
			_contextCursor?.SegmentsInternal.Clear();
			_contextCursor?.Dispose();
			_contextCursor = null;

            _groupUltrasoundCorrectionType = null;

            _vpaAxisBinder?.Unbind();
            _vpaAxisBinder = null;

			// Clearing the axes and cursors lets the next bind add its data display axes from
			// scratch.
			DisplayAxes.ClearAndDisposeElements();
			ClearAndDisposeCursors();
            Zoom.UnlinkAll();
            base.UnbindConfiguration();
        }

        /// <summary>
        /// Reads _currentConfig.GpuDestination, so the configuration must already be bound; a null
        /// configurator throws ArgumentNullException.
        /// </summary>
        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
		{
			if (DebugOptions.DisableSScan)
			{
				return;
			}

			_businessPipelineConfigurator = pipelineConfigurator ?? throw new ArgumentNullException(nameof(pipelineConfigurator));

			// Picks the A-scan formation configurator for this target group by its ID.
			var ascanFormationConfigurator = _businessPipelineConfigurator.AScanFormations[20u, TargetGroup.ID];
			ascanFormationConfigurator.SetPositionCorrectionLevel(UltrasoundPositionCorrectionLevel.AngleCorrected); //to work with sscan dgs (sectorial beam offsets are only available in focused)
			ascanFormationConfigurator.SetGpuDestination(_currentConfig.GpuDestination);
		}

        #endregion

        /// <summary>
        /// Example: with an index-aligned skew, _probeAxisType is Index, so Ultrasound and Index
        /// return true while Scan returns false; after a skew change to Scan the answers swap.
        /// </summary>
        public override bool IsUsing(AxisType type)
		{
			switch (type)
			{
				case AxisType.Ultrasound:
				case var t when t == _probeAxisType:
					return true;
				default:
                    return false;
			}
		}

		public void SetUltrasoundCenterLineVisibility(bool isVisible)
		{
			_ultrasoundCenterLine.IsVisible = isVisible;
		}

		public void OnPixelSizeChanged()
		{
			// Reshape does not apply to sscan.
		}

		/// <summary>
		/// Rebinds the palette axis to the model palette, then refreshes its zoom and pan bindings.
		/// </summary>
		public void OnPalettesChanged()
		{
			UpdatePaletteAxisModelPaletteBinding();
			RefreshPaletteZoomPanBindings();
		}

		protected override void UpdateCursorsVisibility(bool showCursors)
		{
			// Example: with showCursors true and an Index probe axis, cursors on the Index and
			// Ultrasound axes become visible while any cursor on another axis stays hidden.
			foreach (var axisCursor in Cursors)
			{
				// We only show cursors linked to probe and ultrasound.
                axisCursor.IsVisible.Value = showCursors &&
					(axisCursor.ReferenceAxis.Type == _probeAxisType ||
					axisCursor.ReferenceAxis.Type == AxisType.Ultrasound);
			}
		}

        protected override void UpdateCursorLabelsVisibility(bool showCursorLabels)
        {
            foreach (var axisCursor in Cursors)
            {
                // We only show cursors labels linked to probe and ultrasound.
                axisCursor.IsLabelVisible.Value = showCursorLabels &&
                    (axisCursor.ReferenceAxis.Type == _probeAxisType ||
                     axisCursor.ReferenceAxis.Type == AxisType.Ultrasound);
            }
        }

        /// <summary>
        /// Releases only the helpers this class owns; it does not call UnbindConfiguration itself.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_weldOverlayHelper?.Dispose();
				_sscanIndexAxis.Dispose();
				_centerLine?.Dispose();
                _vpaAxisBinder?.Dispose();
                _ultrasoundCenterLine.Dispose();
                _tcgSectionIndexCursor?.Dispose();
            }
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns false while unbound, so the leg visibility property is safe to read before bind.
		/// </summary>
		private bool GetAreLegsVisible()
        {
            if (_currentConfig == null)
            {
                return false;
            }

            return _currentConfig.ShowLegs.Value;
        }

        private bool GetAreEnabledGatesVisible()
        {
            if (_currentConfig == null)
            {
                return false;
            }

            return _currentConfig.ShowGates.Value;
        }

        private void InitializeWeldOverlay(IAxis ultrasoundAxis)
		{
			// The weld overlay is positioned by the sscan index ruler's start and range rather
			// than by a display axis.
			_weldOverlayHelper.BindToConfiguration(_sscanIndexAxis.Start, _sscanIndexAxis.Range, ultrasoundAxis, _currentConfig.WeldSolid, _currentConfig.CustomWeldOverlay, TargetGroup, _currentConfig.ShowWeld, _currentConfig.ShowCenterLine,
				_currentConfig.ShowMultipleLegs, _currentConfig.Specimen, TargetGroup.FormationSettings.Contexts, TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().AngleCorrectedBeamFormationPositioningProvider, _currentConfig.UnitSystem.Value);
		}

		private void InitializeGatesOverlay(IInternalDisplayAxis ultrasoundAxis)
		{
			// The gates overlay uses the angle-corrected provider stored for unsubscription, plus
			// both the offset-free probe axis and the ultrasound display axis.
			_gatesOverlay.BindToConfiguration(_contextsWrapper, _lastSubscribedFormationProvider, TargetGroup, _currentConfig.CurrentContext, _currentConfig.IsGateDisplayedOnDataCursor, _probeAxisWithoutOffset, ultrasoundAxis);
		}

		/// <summary>
		/// Chooses the cursor's position axis: Sectorial uses Vpa; Linear uses Index only in the
		/// Analysis state and Vpa otherwise or without a state machine; any other formation uses
		/// Angle. The first call creates the cursor and later calls only update its axes.
		/// </summary>
		private void InitializeContextCursor()
		{
			IInternalAxis axis = DisplayAxes.InternalDataAxes[AxisType.Ultrasound].InternalReferenceAxis;
			AxisType position = default(AxisType);
			switch (TargetGroup.FormationSettings.Type.Value)
			{
				case FormationType.Sectorial:
					position = AxisType.Vpa;
					break;
				case FormationType.Linear:
                    if (_currentConfig.StateMachine != null)
                    {
                        position = _currentConfig.StateMachine.CurrentState == State.Analysis ? AxisType.Index : AxisType.Vpa;
                    }
                    else
                    {
                        position = AxisType.Vpa;
                    }
					break;
				default:
					position = AxisType.Angle;
					break;
			}


            if (_contextCursor == null)
			{
				_contextCursor = new TwoDimensionalCursor(_probeAxisWithoutOffset.ReferenceAxis, axis, UltrasoundColors.DataCursorColor, CursorUsage.Data, position);
				// The cursor holds a single segment under key 0, which
				// SynchronizeContextCursorPosition later replaces.
				_contextCursor.SegmentsInternal.Add(0, new TwoDimensionalSegment());
			}
			else
			{
				_contextCursor.UpdateAxis(_probeAxisWithoutOffset.ReferenceAxis, axis, position);
			}
		}

        /// <summary>
        /// Without a part type or plate thickness, legs are cleared and the updater is left unbound
        /// for this configuration.
        /// </summary>
        private void InitializeLegs(IAxis ultrasoundAxis)
		{
			if (_currentConfig.PartType == null || _currentConfig.PlateThickness == null)
			{
				_legs.Clear();
				return;
			}
			
			_legsUpdater.BindToConfiguration(_legs, _probeAxisWithoutOffset.ReferenceAxis, ultrasoundAxis, _currentConfig.Specimen, _currentConfig.ShowLegs,
				_currentConfig.ShowMultipleLegs, TargetGroup.FormationSettings.Contexts, TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().AngleCorrectedBeamFormationPositioningProvider, TargetGroup.SourceProbeAssembly.Value.Pulser);
		}

		/// <summary>
		/// Each subscription made here is removed in UnbindConfiguration; the value triggers are
		/// kept in _configurationBoundObservers so they can be disposed together.
		/// </summary>
		private void RegisterToModelEvents()
		{
			_lastSubscribedFormationProvider.FormationChanged += HandlePositioningProviderFormationChanged;
			
            if (_currentConfig.StateMachine != null)
			{
				_currentConfig.StateMachine.StateChanged += OnStateChanged;
			}

            _configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentConfig.CurrentContext, HandleContextChange));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentConfig.ShowCursors, UpdateCursorsVisibility));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentConfig.ShowCursorValues, UpdateCursorLabelsVisibility));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle, HandleProbeSkewAngleChange));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentConfig.UnitSystem, HandleCurrentUnitSystemChange));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_groupUltrasoundCorrectionType, HandleGroupUltrasoundCorrectionTypeChange));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentConfig.ShowLegs, OnShowLegsChanged));
			_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentConfig.ShowGates, OnShowGatesChanged));
            // The element aperture trigger is only registered for a linear formation, based on the
            // formation type at bind time.
            if (TargetGroup.FormationSettings.Type.Value == FormationType.Linear)
            {
				_configurationBoundObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(TargetGroup.FormationSettings.Linear.Value.ElementAperture, OnElementApertureChange));
            }

			HandleZoomingModeStatus(_currentConfig.ZoomingModeStatus);
			_contextsWrapper.Contexts.CollectionChanged += OnContextsCollectionChanged;
            TargetGroup.BusinessPhasedArrayConventionalGroup.ApplySscanDgsCorrectionChanged += OnSizingApplySscanDgsCorrectionChanged;
        }

        /// <summary>
        /// Rebuilding the context cursor lets a linear formation switch its position axis between
        /// Index and Vpa when entering or leaving Analysis.
        /// </summary>
        private void OnStateChanged()
        {
            InitializeContextCursor();
        }

        private void OnElementApertureChange(int element)
        {
            if (_currentConfig.Inspection != null)
            {
                UpdateScanDisplayOffset(_currentConfig.PatchAxisContainer, TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning, _currentConfig.Inspection.InternalPatch.BusinessDataArea,
                    null, _currentConfig.CurrentContext, TargetGroup.BusinessPhasedArrayConventionalGroup.GetBeamScanOffsets);
            }
        }

        private void OnSizingApplySscanDgsCorrectionChanged()
        {
            // Asks the GPU destination to refresh this group's sscan so the DGS correction setting
            // takes effect.
            _currentConfig.GpuDestination.UpdateSscan(TargetGroup.ID);
        }

        private void OnShowLegsChanged(bool showLegs)
        {
            // The property has no stored value, so only the change notification is needed; the new
            // value is read back from the configuration.
            _areLegsVisibleProperty.NotifyValuePropertyChanged();
        }

        private void OnShowGatesChanged(bool showGates)
        {
            _areGatesVisibleProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Fetches the positions for the current context ID and copies the first segment into a new
        /// dictionary under key 0, which Swap uses to replace all segments at once. The provider
        /// must return at least one segment.
        /// </summary>
        private void SynchronizeContextCursorPosition()
		{
			IReadOnlyList<TwoDimensionalSegment> positions = TargetGroup.InternalFormationSettings.GetInternalUltrasoundFormation().AngleCorrectedBeamFormationPositioningProvider.GetContextPositions((int)_currentConfig.CurrentContext.Value.ID);
			_contextCursor.SegmentsInternal.Swap(new Dictionary<int, TwoDimensionalSegment> { [0] = new TwoDimensionalSegment { Start = positions[0].Start, End = positions[0].End } });
		}

		private void UpdateUltrasoundRuler()
		{
			// The ruler color follows the correction type, and the last argument is true only for
			// FullPath correction.
			RulerColorSet colorSet = ColorUtils.GetUltrasoundAxisColor(_groupUltrasoundCorrectionType.Value);
            UpdateDataDisplayAxis(AxisType.Ultrasound, null, null, null, null, colorSet.Color, _groupUltrasoundCorrectionType.Value == UltrasoundCorrectionType.FullPath);
		}

        private void HandleGroupUltrasoundCorrectionTypeChange(UltrasoundCorrectionType correctionType)
		{
			UpdateUltrasoundRuler();
		}

		private void HandleContextChange(IContext context)
		{
			SynchronizeContextCursorPosition();
		}

		private AxisType GetActiveProbeAxisType()
		{
			// Index aligned skew maps to the Index axis, any other skew to Scan.
			return SkewUtils.IsIndexAligned(TargetGroup.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle.Value)
                ? AxisType.Index
                : AxisType.Scan;
		}

		private AxisType GetActiveProbeAxisTypeForCursors()
		{
			return SkewUtils.IsIndexAligned(TargetGroup.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle.Value) 
				? AxisType.Index
				: AxisType.Scan;
		}

		/// <summary>
		/// Re-reads the correction type property from the current formation before resynchronizing
		/// the cursor; nothing happens when there is no formation.
		/// </summary>
		private void OnContextsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
            IUltrasoundFormation ultrasoundFormation = TargetGroup.FormationSettings.UltrasoundFormation.Value;
            if (ultrasoundFormation != null)
            {
                _groupUltrasoundCorrectionType = ultrasoundFormation.AScanWindow.UltrasoundCorrectionType;
                SynchronizeContextCursorPosition();
            }
        }

		/// <summary>
		/// In the Analysis state every skew change refreshes the GPU sscan; the axis itself is
		/// rebuilt only when the skew crosses between index-aligned and not, for example from Index
		/// to Scan.
		/// </summary>
		private void HandleProbeSkewAngleChange(double probeSkewAngle)
		{
            if (_currentConfig.StateMachine != null && _currentConfig.StateMachine.CurrentState == State.Analysis)
            {
                _currentConfig.GpuDestination.UpdateSscan(TargetGroup.ID);

            }
            if (GetActiveProbeAxisType() == _probeAxisType)
			{
				// Nothing to do as the axis type has not changed.
				return;
			}

			// Delete the axis and all it's associated cursors.
			UnLinkAndRemoveAxisThenRemoveCursors(_probeAxisType);

			InitializeProbeAxis();
		}

        /// <summary>
        /// Shared by bind and skew change: sets the probe axis type, rebuilds the offset-free axis
        /// from the provider's horizontal axis, binds the index ruler, then adds either the Vpa
        /// axis or the probe axis with its zoom pan, followed by its cursors and center line
        /// indicator.
        /// </summary>
        private void InitializeProbeAxis()
        {
            _probeAxisType = GetActiveProbeAxisType();

			// Reset probe axis without offset.
			_probeAxisWithoutOffset?.Dispose();
			_probeAxisWithoutOffset = _displayAxisFactory.CreateDisconnected(_probeAxisType);
			IAxis sscanIndexAxis = _currentConfig.AngleCorrectedBeamFormationPositioningProvider.HorizontalAxis;
			_probeAxisWithoutOffset.InternalReferenceAxis.BindAll(sscanIndexAxis.Start, sscanIndexAxis.Range);

			_sscanIndexAxis.BindToConfiguration(_currentConfig.BusinessAngleCorrectedBeamFormationPositioningProvider.SurfaceAxis, _currentConfig.Inspection, _currentConfig.UnitSystem);

			IInternalDisplayAxis axis;

            if (ShowVpaAxis)
            {
				axis = AddDataDisplayAxis(AxisType.Vpa);
                // In linear coverage there is no axes for sscan index, linear coverage axes to BaseScan (view's axes coordinator axes).
                BindVpaAxis();
            }
            else
            {
				IZoomPan zoomPan = TargetGroup.Zooms.GetZoomPan(_probeAxisType);
				axis = AddDataDisplayAxis(_probeAxisType, _sscanIndexAxis.Start, _sscanIndexAxis.Range, zoomPan);
            }

			AxisType positionType = GetActiveProbeAxisTypeForCursors();
			// Cursors are only created when the configuration can produce a position pair; the
			// pair goes into the bound disposables so it is released at unbind.
			if (_currentConfig.TryCreateCursorPositionPair(positionType, out IPositionPairWithDelta pair))
			{
				_configurationBoundDisposables.Add(pair);
				CreateAndAddCursor(axis, CursorUsage.Reference, pair.Reference);
				CreateAndAddCursor(axis, CursorUsage.Measure, pair.Measure);
			}

			InitializeCenterLineIndicator();
		}

        private void BindVpaAxis()
        {
            IInternalDisplayAxis vpaAxis = DisplayAxes.InternalDataAxes[AxisType.Vpa];

            // Any earlier binder is unbound before a new one replaces it.
            _vpaAxisBinder?.Unbind();
            _vpaAxisBinder = new VirtualProbeApertureAxisBinder(vpaAxis.InternalReferenceAxis, TargetGroup.FormationSettings.Contexts.Value);
            _vpaAxisBinder.Bind();
		}

		private void HandlePositioningProviderFormationChanged(object sender, EventArgs e)
		{
			SynchronizeContextCursorPosition();
		}

		/// <summary>
		/// The context positions depend on the unit system, so the cursor is resynchronized along
		/// with the center line and weld overlay.
		/// </summary>
		private void HandleCurrentUnitSystemChange(UnitSystem unitSystem)
		{
			SynchronizeContextCursorPosition();
			_centerLine.SetUnitSystem(_currentConfig.UnitSystem.Value);
			_weldOverlayHelper.SetUnitSystem(_currentConfig.UnitSystem.Value);
		}

		/// <summary>
		/// The probe axis is created first because _probeAxisWithoutOffset is needed by later
		/// steps; the ultrasound display axis follows the provider's vertical axis start and range.
		/// </summary>
		private void InitializeAxisAndCursors()
		{
            InitializeProbeAxis();

            var ultrasoundAxis = _lastSubscribedFormationProvider.VerticalAxis;
            IInternalDisplayAxis ultrasoundDisplayAxis = AddDataDisplayAxis(AxisType.Ultrasound, ultrasoundAxis.Start, ultrasoundAxis.Range);

            if (_currentConfig.TryCreateCursorPositionPair(AxisType.Ultrasound, out IPositionPairWithDelta ultrasoundpair))
			{
				_configurationBoundDisposables.Add(ultrasoundpair);
				CreateAndAddCursor(ultrasoundDisplayAxis, CursorUsage.Reference, ultrasoundpair.Reference);
				CreateAndAddCursor(ultrasoundDisplayAxis, CursorUsage.Measure, ultrasoundpair.Measure);
			}

			Zoom.IsZoomingModeEnabled.Value = _currentConfig.ZoomingModeStatus.Value;

            UpdateUltrasoundRuler(); // instanciate ultrasound axis in case it is not bound by business (useful for scandata wildfire consumption)
        }

        /// <summary>
        /// The zero-position indicator is only added to the probe axis when neither the Vpa axis
        /// nor a pipe axial scan is in use.
        /// </summary>
        private void InitializeCenterLineIndicator()
        {
            if (!ShowVpaAxis && !IsOnPipeAxial())
		    {
                IInternalDisplayAxis axisIndexAxis = DisplayAxes.InternalDataAxes[_probeAxisType];

                var indicator = new AxisIndicator(UltrasoundColors.CenterLineColor) { Position = { Value = 0 } };
			    axisIndexAxis.InternalElements.AddIndicator(indicator);
		    }
        }

        /// <summary>
        /// Example: a Pipe or CurvedPlate specimen with Axial scan orientation returns true; a
        /// Plate, or no specimen at all, returns false before the Pipe property is read.
        /// </summary>
        private bool IsOnPipeAxial()
        {
            var isOnPipeAxial = _currentConfig.Specimen?.PartType.Value == PartType.Pipe
                       || _currentConfig.Specimen?.PartType.Value == PartType.CurvedPlate;

            return isOnPipeAxial &&
                   _currentConfig.Specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial;
        }

    }
}
