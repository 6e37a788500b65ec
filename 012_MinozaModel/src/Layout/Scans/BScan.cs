/*
 * Builds the display model for a B-scan view, whose horizontal axis follows scan position and
 * whose vertical axis follows the ultrasound path. BindToConfiguration creates the horizontal and
 * ultrasound axes with their reference and measure cursors first. It then adds the data cursor,
 * the TOFD hyperbolic cursors, the gate overlay and the legs, all of which look up axes by the two
 * stored axis types. Model events rebuild one axis through RecreateAxis when the encoder, skew
 * angle, correction type or merged B-scan state changes. UnbindConfiguration undoes the event
 * wiring and releases everything built during binding.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Generic;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Extensions;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Position;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Zoom;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Exposes a B-scan as a surface scan, keeping its cursors, gates and legs tied to whichever
    /// axes exist at the moment.
    /// </summary>
    internal class BScan : SurfaceScanBase, IBScan, IConfigurableScan
    {
        /// <summary>
        /// Null before BindToConfiguration and again after UnbindConfiguration; the visibility
        /// lambdas test it for that reason.
        /// </summary>
        private IBScanConfiguration _modelConfiguration;
        /// <summary>
        /// Key into DisplayAxes for the horizontal axis: Scan or VolumetricScan, as returned by
        /// GetHorizontalAxisType.
        /// </summary>
        private AxisType _horizontalAxisType;
        /// <summary>
        /// Key into DisplayAxes for the vertical axis: UncorrectedUltrasound while the merged
        /// B-scan is enabled, otherwise Ultrasound.
        /// </summary>
        private AxisType _ultrasoundAxisType;
        /// <summary>
        /// Created on the first InitializeDataCursor call and updated in place afterwards, so
        /// DataCursor keeps returning the same wrapper across axis rebuilds.
        /// </summary>
        private PatchDataCursor _dataCursor;
        private ContextsWrapper _contextsWrapper;
        /// <summary>
        /// Created only when the formation is TOFD; otherwise it stays null and
        /// MeasureHyperbolicCursor returns null.
        /// </summary>
        private HyperbolicCursor _measureHyperbolicCursor;
        private HyperbolicCursor _referenceHyperbolicCursor;
        /// <summary>
        /// Built in the constructor and bound during binding; under the merged B-scan it supplies
        /// the uncorrected A-scan start and range bindings for the ultrasound axis.
        /// </summary>
        private readonly SoundPathDistanceAxis _soundPathDistanceAxis;
        private readonly SimpleValueProperty<bool> _areLegsVisibleProperty;
        private readonly SimpleValueProperty<bool> _areEnabledGatesVisible;
        /// <summary>
        /// Collects the value triggers made in RegisterToModelEvents so UnbindConfiguration can
        /// drop them all with one Dispose.
        /// </summary>
        private readonly DisposableComposite _observers = new DisposableComposite();
        /// <summary>
        /// Unbound and rebound around every axis rebuild, because it binds to the current
        /// horizontal and ultrasound display axes.
        /// </summary>
        private readonly GatesOverlay _gatesOverlay = new GatesOverlay(false, true);
        /// <summary>
        /// When no conventional formation settings exist, the null-conditional yields null, which
        /// is not equal to Tofd, so the result is false.
        /// </summary>
        private bool IsTofd => TargetGroup.FormationSettings.Conventional.Value?.InspectionTechnique.Value == InspectionTechnique.Tofd;
        private bool IsMergedBScanEnabled => TargetGroup.MergedBScanWindow.IsEnabled;
        public event Action<int> DataSourceIndexChanged;
        public IObservableReadOnlyList<ILineIndicator> Legs => _legs;
    	/// <summary>
    	/// Owns the cursor position pairs and the scan NumericPropertyAxis created while building
    	/// axes; they are released in UnbindConfiguration.
    	/// </summary>
    	private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();
        private readonly LocalObservableList<Leg> _legs;
        private readonly AScanLegsUpdater _legsUpdater = new AScanLegsUpdater();
        /// <summary>
        /// The index depends only on whether the merged B-scan is enabled; DataSourceIndexChanged
        /// announces it on binding and whenever that flag toggles.
        /// </summary>
        public int DataSourceIndex
        {
            get { return MergedBScanDataSourceIndices.GetDataSourceIndex(IsMergedBScanEnabled); }
        }

        public ITwoDimensionalCursor DataCursor
        {
            get { return _dataCursor.TwoDimensionalCursor; }
        }

        public ITwoDimensionalCursor MeasureHyperbolicCursor
        {
            get { return _measureHyperbolicCursor?.Cursor; }
        }

        public ITwoDimensionalCursor ReferenceHyperbolicCursor
        {
            get { return _referenceHyperbolicCursor?.Cursor; }
        }

        public IValueProperty<bool> AreEnabledGatesVisible => _areEnabledGatesVisible;
        public IObservableReadOnlyList<ITwoDimensionalGate> Gates => _gatesOverlay.Gates;
    
        public IChoiceProperty<RectificationType> RectificationTypeChoiceProperty => TargetGroup.AmplitudeSettings.RectificationType;
    
        public IValueProperty<bool> AreLegsVisible => _areLegsVisibleProperty;
        public bool IsUsingPipeline => true;

        /// <summary>
        /// The fields are created before any configuration exists, so the visibility properties
        /// compute false until BindToConfiguration sets _modelConfiguration.
        /// </summary>
        public BScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand)
            : base(displayAxisFactory, cursorFactory, zoomCommand, null)
        {
            _areLegsVisibleProperty = InitializeAreLegsVisible();
            _legs = new LocalObservableList<Leg>();
            _areEnabledGatesVisible = InitializeAreEnabledGatesVisible();
            _soundPathDistanceAxis = new SoundPathDistanceAxis(Units.Instance.DistanceUnitType);
        }
        
        /// <summary>
        /// The order matters: the axes must exist before the palette axis, gates overlay and legs,
        /// because those read DisplayAxes by _horizontalAxisType and _ultrasoundAxisType.
        /// </summary>
        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            _modelConfiguration = CreateScanConfiguration<IBScanConfiguration>(scanConfigurationFactory);
            // ScanPosition may be absent; UnbindConfiguration makes the same null check before
            // unsubscribing.
            if (_modelConfiguration.ScanPosition != null)
            {
                _modelConfiguration.ScanPosition.PropertyChanged += OnScanPositionPropertyChanged;
            }

            _contextsWrapper = new ContextsWrapper(TargetGroup);
            var budget = TargetGroup.BusinessPhasedArrayConventionalGroup;
            // Binds the sound path axis before the axes are built, because
            // InitializeUltrasoundAxis reads its uncorrected start and range when the merged
            // B-scan is on.
            _soundPathDistanceAxis.BindToConfiguration(budget.AScanWindow, budget.Velocity.TotalVelocity);

            InitializeAxisAndCursors();
            CreatePaletteAxis(_modelConfiguration.PalettesState);
            InitializeGatesOverlay();
            InitializeLegs();

            // The base binding runs after the scan's own axes and cursors exist.
            base.BindToConfiguration();
            RegisterToModelEvents();
            // Applies the current settings once; later changes arrive through the triggers
            // registered just above.
            UpdateCursorsVisibility(_modelConfiguration.ShowCursors.Value);
            UpdateCursorLabelsVisibility(_modelConfiguration.ShowCursorValues.Value);
            HandleZoomingModeStatus(_modelConfiguration.ZoomingModeStatus);

            // Computes the initial scan display offset; OnElementApertureChange repeats this call
            // with the same inputs for linear formations.
            UpdateScanDisplayOffset(
                _modelConfiguration.PatchAxisContainer,
                TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning,
                _modelConfiguration.Inspection.InternalPatch.BusinessDataArea,
                _modelConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanResolution,
                _modelConfiguration.CurrentContext,
                TargetGroup.BusinessPhasedArrayConventionalGroup.GetBeamScanOffsets);
            // Tells listeners the initial index, which they may have missed if they subscribed
            // before binding.
            RaiseDataSourceIndexChanged();

            // The legs-visible lambda now sees a configuration, so its computed value may have
            // changed from false.
            _areLegsVisibleProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Disposes the cursors and the sound path axis, then removes the correction-type handler
        /// if a configuration is still bound, and finally runs the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dataCursor?.Dispose();
                _measureHyperbolicCursor?.Dispose();
                _referenceHyperbolicCursor?.Dispose();
                _soundPathDistanceAxis.Dispose();

                if (_modelConfiguration != null)
                {
                    _modelConfiguration.GroupUltrasoundCorrectionType.PropertyChanged -= OnGroupUltrasoundCorrectionTypeChanged;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the current scan position inside the zoomed horizontal range during acquisition.
        /// For example, a position of 120 with a scan offset of 5 keeps 125 in view. Nothing
        /// happens outside acquisition, when not zoomed, or when the position unit is not a length.
        /// </summary>
        private void OnScanPositionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_modelConfiguration.StateMachine.CurrentState != State.Acquisition)
            {
                return;
            }

            if (_modelConfiguration.PatchAxisContainer.Scan.Zoom.IsZoomed() &&
                UnitUtils.GetUnitTypeCategory(_modelConfiguration.ScanPosition.Unit) == UnitCategory.Length)
            {
                var scanOffset = TargetGroup.SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value;
                DisplayAxes.DataAxes[_horizontalAxisType].Zoom.KeepValueInZoom(_modelConfiguration.ScanPosition.Value + scanOffset);
            }
        }

        /// <summary>
        /// Moves the data cursor only for the axis it was built on; requests for any other axis are
        /// ignored.
        /// </summary>
        protected override void MoveDataCursor(IDisplayAxis axis, double position)
        {
            if (!_dataCursor.IsSourceAxisMatch(axis.ReferenceAxis))
            {
                return;
            }

            _dataCursor.Move(position);
        }

    	private SimpleValueProperty<bool> InitializeAreEnabledGatesVisible()
		{
    		// Gates count as visible only while a configuration is bound, ShowGates is on and the
    		// formation is not TOFD.
    		return new SimpleValueProperty<bool>(
    			() => _modelConfiguration != null && _modelConfiguration.ShowGates.Value &&
    			      !IsTofd, null, () => true);
		}

		private void InitializeGatesOverlay()
		{
		    // Conventional gates apply on this scan for every correction type except FullPath.
		    var isConventionalGateEnabledOnScan = TargetGroup.UltrasoundCorrectionType.Value !=
		                                          UltrasoundCorrectionType.FullPath;

		    IContextGatePositioningProvider gatePositioningProvider;
		    // The merged B-scan takes priority over the correction type: it wraps the sound-path
		    // provider with total velocity so gates line up with the uncorrected axis.
		    if (IsMergedBScanEnabled)
		    {
		        gatePositioningProvider =
		            new SoundPathDistanceBeamFormationPositioningProvider(
		                _modelConfiguration.SoundPathBeamFormationPositioningProvider, TargetGroup.Velocity.TotalVelocity);
		    }
		    else if (isConventionalGateEnabledOnScan)
		    {
		        // For example, TrueDepth with the merged B-scan off selects the angle-corrected
		        // provider, which matches the TrueDepth vertical axis built in
		        // InitializeUltrasoundAxis.
		        gatePositioningProvider = _modelConfiguration.AngleCorrectedBeamFormationPositioningProvider;
		    }
		    else
		    {
		        gatePositioningProvider = _modelConfiguration.SoundPathBeamFormationPositioningProvider;
		    }

		    // Uses the display axes stored under the current axis types, so this must run after
		    // both axes are built or rebuilt.
		    _gatesOverlay.BindToConfiguration(_contextsWrapper,
		        gatePositioningProvider, TargetGroup, _modelConfiguration.CurrentContext, false,
		        DisplayAxes.InternalDataAxes[_horizontalAxisType],
		        DisplayAxes.InternalDataAxes[_ultrasoundAxisType]);
		}

        private SimpleValueProperty<bool> InitializeAreLegsVisible()
        {
            // Legs additionally hide while the merged B-scan is enabled, so the merged toggle
            // handler must notify this property.
            return new SimpleValueProperty<bool>(() => _modelConfiguration != null &&
                      _modelConfiguration.ShowLegs.Value &&
                      !IsTofd && !IsMergedBScanEnabled, null, () => true);
        }

        private void InitializeLegs()
        {
            // Without a part type or plate thickness there is nothing to draw legs from, so the
            // list is emptied and the updater is left unbound.
            if (_modelConfiguration.PartType == null || _modelConfiguration.PlateThickness == null)
            {
                _legs.Clear();
                return;
            }

            UpdateLegs();
        }

        private void UpdateLegs()
        {
            // Binds to the current ultrasound reference axis and correction type; a
            // correction-type change calls this again so the legs follow the new axis.
            _legsUpdater.BindToConfiguration(_legs, DisplayAxes.DataAxes[_ultrasoundAxisType].ReferenceAxis,
                                             Orientation.Horizontal, _modelConfiguration.Specimen,
                                             _modelConfiguration.ShowLegs, _modelConfiguration.ShowMultipleLegs,
                                             _modelConfiguration.CurrentContext,
                                             TargetGroup.UltrasoundCorrectionType.Value,
                                             TargetGroup.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity,
                                             _modelConfiguration.UnitSystem);
        }

        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            if (pipelineConfigurator == null)
            {
                throw new ArgumentNullException("pipelineConfigurator");
            }
        }

        /// <summary>
        /// Reflects only the two axes that currently exist, so the answer changes after an axis
        /// rebuild switches type.
        /// </summary>
        public override bool IsUsing(AxisType type)
        {
            return type == _ultrasoundAxisType || type == _horizontalAxisType;
        }

        /// <summary>
        /// Reads the patch and sound path reference axes by the current types, so it must follow
        /// axis creation. The patch axis is passed both as the main axis and as the source axis.
        /// </summary>
        private void InitializeDataCursor()
        {
            var soundPathAxis = DisplayAxes.DataAxes[_ultrasoundAxisType].ReferenceAxis;
            var patchAxis = DisplayAxes.DataAxes[_horizontalAxisType].ReferenceAxis;
            var position = TargetGroup.ScanDataCursor.Position;
            var cursorType = GetHorizontalAxisTypeForCursors();

            // The first call creates the cursor and every later call updates it in place.
            if (_dataCursor == null)
            {
                _dataCursor = new PatchDataCursor(patchAxis, soundPathAxis, _modelConfiguration.Inspection,
                    _modelConfiguration.StateMachine, Orientation.Vertical, position, patchAxis, cursorType);
            }
            else
            {
                _dataCursor.Update(patchAxis, soundPathAxis, _modelConfiguration.Inspection,
                    position, patchAxis, cursorType);
            }
        }
        
        /// <summary>
        /// Unsubscribes while _modelConfiguration is still set, then clears it, then tears down the
        /// components, axes, cursors and zoom links, running the base unbind last.
        /// </summary>
        public override void UnbindConfiguration()
        {
            if (_modelConfiguration != null)
            {
                if (_modelConfiguration.ScanPosition != null)
                {
                    _modelConfiguration.ScanPosition.PropertyChanged -= OnScanPositionPropertyChanged;
                }

                _modelConfiguration.StateMachine.StateChanged -= OnStateChanged;
                _modelConfiguration.GroupUltrasoundCorrectionType.PropertyChanged -= OnGroupUltrasoundCorrectionTypeChanged;
                _modelConfiguration.Inspection.ScanEncoderChanged -= OnScanEncoderChanged;
                TargetGroup.MergedBScanWindow.IsEnabledChanged -= OnMergedBScanWindowIsEnabledChanged;
            }

            _observers.Dispose();
            // From here on, the legs and gates visibility lambdas compute false.
            _modelConfiguration = null;
            _contextsWrapper?.Dispose();
            _configurationBoundDisposables.Dispose();
            _gatesOverlay.UnbindConfiguration();
            _legsUpdater.UnbindFromConfiguration();
            _dataCursor?.UnbindConfiguration();
            _referenceHyperbolicCursor?.UnbindConfiguration();
            _measureHyperbolicCursor?.UnbindConfiguration();
            _soundPathDistanceAxis?.UnbindFromConfiguration();
            DisplayAxes.ClearAndDisposeElements();
            ClearAndDisposeCursors();
            Zoom.UnlinkAll();

            base.UnbindConfiguration();
        }

        /// <summary>
        /// Reads through _modelConfiguration, so it needs a bound configuration.
        /// </summary>
        public override int ScanDataCount =>
            _modelConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanAxis.Count;

        /// <summary>
        /// TOFD always shows the RF palette. Otherwise the palette is RF when no rectification is
        /// applied and Amplitude for any other rectification.
        /// </summary>
        public override PaletteType ActivePaletteType
        {
            get
            {
                if (IsTofd)
                {
                    return PaletteType.RF;
                }

                if (RectificationTypeValue == RectificationType.NoRectification)
                {
                    return PaletteType.RF;
                }

                return PaletteType.Amplitude;
            }
        }

        public void OnPixelSizeChanged()
        {
        }

        public void OnPalettesChanged()
        {
            // Rebinds the palette axis to the model palette before refreshing its zoom and pan
            // bindings.
            UpdatePaletteAxisModelPaletteBinding();
            RefreshPaletteZoomPanBindings();
        }

        private void ChooseProbeCursorBinding(out INumericProperty<double> reference,
                                              out INumericProperty<double> measure)
        {
            // Guards the cursor binding against horizontal axis types other than Scan,
            // VolumetricScan or Index.
            if (!IsScanAxis(_horizontalAxisType) && !IsIndexAxis(_horizontalAxisType))
            {
                throw new InvalidOperationException("Unexpected AxisType");
            }

            // The position pair is always made for Scan, whichever horizontal type is active, and
            // it is kept for disposal on unbind.
            var type = GetHorizontalAxisTypeForCursors();
            var pair = _modelConfiguration.CreateCursorPositionPair(type);
            _configurationBoundDisposables.Add(pair);
            reference = pair.Reference;
            measure = pair.Measure;
        }

        private static bool IsScanAxis(AxisType axisType)
        {
            return axisType == AxisType.Scan || axisType == AxisType.VolumetricScan;
        }

        private static bool IsIndexAxis(AxisType axisType)
        {
            return axisType == AxisType.Index;
        }

        /// <summary>
        /// Rebuilds only when the computed type differs from the current one. For example,
        /// switching a non-linear formation from a distance encoder to a time encoder turns
        /// VolumetricScan into Scan and triggers a rebuild.
        /// </summary>
        private void UpdateHorizontalAxis()
        {
            if (GetHorizontalAxisType() == _horizontalAxisType)
            {
                return;
            }

            RecreateAxis(_horizontalAxisType, InitializeHorizontalAxis);
        }

        private AxisType GetHorizontalAxisType()
        {
            // A linear formation, or an encoder that is not time based, gives VolumetricScan; only
            // a non-linear formation with a time encoder gives Scan.
            if (TargetGroup.FormationSettings.Type.Value == FormationType.Linear ||
                !_modelConfiguration.Inspection.IsScanEncoderTime())
            {
                return AxisType.VolumetricScan;
            }

            return AxisType.Scan;
        }

        private static AxisType GetHorizontalAxisTypeForCursors()
        {
            return AxisType.Scan;
        }

        /// <summary>
        /// The value triggers go into _observers, while the plain events below are removed one by
        /// one in UnbindConfiguration.
        /// </summary>
        private void RegisterToModelEvents()
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowCursors,
                                                                                      OnShowCursorsChanged));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowCursorValues,
                                                                                      UpdateCursorLabelsVisibility));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowGates,
                                                                                       OnShowGatesChanged));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.ShowLegs,
                                                                                       OnShowLegsChanged));

            // A skew angle change may move the horizontal axis; UpdateHorizontalAxis rebuilds it
            // only if its type actually changes.
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                    TargetGroup.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle,
                    OnProbeSkewAngleChanged));
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                    TargetGroup.CalibrationStates.TofdWedgeDelayCalibrated,
                    OnTofdWedgeDelayCalibratedChanged));

            _modelConfiguration.Inspection.ScanEncoderChanged += OnScanEncoderChanged;
            _modelConfiguration.StateMachine.StateChanged += OnStateChanged;
            _modelConfiguration.GroupUltrasoundCorrectionType.PropertyChanged += OnGroupUltrasoundCorrectionTypeChanged;
            TargetGroup.MergedBScanWindow.IsEnabledChanged += OnMergedBScanWindowIsEnabledChanged;
            // The aperture trigger is registered only if the formation is Linear at binding time.
            if (TargetGroup.FormationSettings.Type.Value == FormationType.Linear)
            {
                _observers.Add(
                    PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                        TargetGroup.FormationSettings.Linear.Value.ElementAperture, OnElementApertureChange));
            }
        }

        private void OnScanEncoderChanged()
        {
            UpdateHorizontalAxis();
        }

        /// <summary>
        /// Announces the new index, rebuilds the ultrasound axis with its new type and bindings,
        /// reloads the legs, and then refreshes both visibility flags, which depend on the merged
        /// state.
        /// </summary>
        private void OnMergedBScanWindowIsEnabledChanged(bool isMergedBScanEnabled)
        {
            RaiseDataSourceIndexChanged();
            RecreateUltrasoundAxis();
            InitializeLegs();
            _areLegsVisibleProperty.NotifyValuePropertyChanged();
            _areEnabledGatesVisible.NotifyValuePropertyChanged();
        }

        private void OnShowLegsChanged(bool showLegs)
        {
            _areLegsVisibleProperty.NotifyValuePropertyChanged();
        }

        private void RaiseDataSourceIndexChanged()
        {
            DataSourceIndexChanged?.Invoke(DataSourceIndex);
        }

        /// <summary>
        /// Hyperbolic cursors are not covered by the general cursor update, so they are refreshed
        /// separately.
        /// </summary>
        private void OnShowCursorsChanged(bool showCursors)
        {
            UpdateCursorsVisibility(showCursors);
            UpdateHyperbolicCursorsVisibility();
        }

        /// <summary>
        /// Both cursors exist only for TOFD; with any other formation they are null and this does
        /// nothing.
        /// </summary>
        private void UpdateHyperbolicCursorsVisibility()
        {
            if (_measureHyperbolicCursor != null)
            {
                _measureHyperbolicCursor.ShouldBeVisible = ShouldHyperbolicCursorsBeVisible();
            }

            if (_referenceHyperbolicCursor != null)
            {
                _referenceHyperbolicCursor.ShouldBeVisible = ShouldHyperbolicCursorsBeVisible();
            }
        }

        private void OnShowGatesChanged(bool showGates)
        {
           _areEnabledGatesVisible.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// A change in element aperture can shift the beam scan offsets, so the display offset is
        /// recomputed with the same inputs used during binding.
        /// </summary>
        private void OnElementApertureChange(int element)
        {
            UpdateScanDisplayOffset(
                _modelConfiguration.PatchAxisContainer,
                TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning,
                _modelConfiguration.Inspection.InternalPatch.BusinessDataArea,
                _modelConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanResolution,
                _modelConfiguration.CurrentContext,
                TargetGroup.BusinessPhasedArrayConventionalGroup.GetBeamScanOffsets);
        }

        private void OnTofdWedgeDelayCalibratedChanged(bool newValue)
        {
            UpdateHyperbolicCursorsVisibility();
        }
        
        private void OnStateChanged()
        {
            UpdateHyperbolicCursorsVisibility();
        }

        private void OnProbeSkewAngleChanged(double probeSkewAngle)
        {
            UpdateHorizontalAxis();
        }

        private void OnGroupUltrasoundCorrectionTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the Value property rebuilds the axis; other property notifications
            // are ignored.
            if (e.PropertyName != "Value")
            {
                return;
            }

            RecreateUltrasoundAxis();
            // The legs rebind to the rebuilt ultrasound axis and the new correction type.
            UpdateLegs();
        }

        private void RecreateUltrasoundAxis()
        {
            RecreateAxis(_ultrasoundAxisType, InitializeUltrasoundAxis);
        }

        /// <summary>
        /// Tears down the axis of the given type, its cursors and the gate overlay, builds the axis
        /// again with initializeAxis, then the data and hyperbolic cursors, which use both axes,
        /// and rebinds the gate overlay last, on the new axes.
        /// </summary>
        private void RecreateAxis(AxisType axisType, Action initializeAxis)
        {
            UnLinkAndRemoveAxisThenRemoveCursors(axisType);
            _gatesOverlay.UnbindConfiguration();

            initializeAxis();
            InitializeDataCursor();
            InitializeHyperbolicCursors();

            // The rebuilt cursors need the current show-cursors setting applied to them.
            UpdateCursorsVisibility(_modelConfiguration.ShowCursors.Value);
            InitializeGatesOverlay();
        }

        private void InitializeAxisAndCursors()
        {
            InitializeHorizontalAxis();
            InitializeUltrasoundAxis();
            InitializeDataCursor();
            InitializeHyperbolicCursors();
        }

        /// <summary>
        /// For TOFD only, it relies on reference and measure cursors existing on both axes, which
        /// InitializeHorizontalAxis and InitializeUltrasoundAxis create.
        /// </summary>
        private void InitializeHyperbolicCursors()
        {
            if (!TargetGroup.InternalFormationSettings.IsFormationTofd())
            {
                return;
            }

            var horizontalAxis = DisplayAxes.DataAxes[_horizontalAxisType].ReferenceAxis;
            var verticalAxis = DisplayAxes.DataAxes[_ultrasoundAxisType].ReferenceAxis;

            // The instance is reused across rebuilds, and Update rebinds it to the new axes and
            // cursors.
            if (_measureHyperbolicCursor == null)
            {
                _measureHyperbolicCursor = new HyperbolicCursor();
            }

            _measureHyperbolicCursor.Update(TargetGroup.PhasedArrayConventionalVelocity.TotalVelocity,
                                            TargetGroup.SourceProbeAssembly.Value.ProbeSeparation,
                                            TargetGroup.InternalContexts.ContextSelector.Contexts.Value,
                                            horizontalAxis, verticalAxis,
                                            Cursors.First<IInternalCursor>(c => c.Usage == CursorUsage.Measure &&
                                                               c.ReferenceAxis.Type == _ultrasoundAxisType),
                                            Cursors.First<IInternalCursor>(c => c.Usage == CursorUsage.Measure &&
                                                               c.ReferenceAxis.Type == _horizontalAxisType));

            // The reference cursor follows the same pattern, using the reference cursors of both
            // axes.
            if (_referenceHyperbolicCursor == null)
            {
                _referenceHyperbolicCursor = new HyperbolicCursor();
            }

            _referenceHyperbolicCursor.Update(TargetGroup.PhasedArrayConventionalVelocity.TotalVelocity,
                                              TargetGroup.SourceProbeAssembly.Value.ProbeSeparation,
                                              TargetGroup.InternalContexts.ContextSelector.Contexts.Value,
                                              horizontalAxis, verticalAxis,
                                              Cursors.First<IInternalCursor>(c => c.Usage == CursorUsage.Reference &&
                                                                 c.ReferenceAxis.Type == _ultrasoundAxisType),
                                              Cursors.First<IInternalCursor>(c => c.Usage == CursorUsage.Reference &&
                                                                 c.ReferenceAxis.Type == _horizontalAxisType));

            UpdateHyperbolicCursorsVisibility();
        }

        private void InitializeHorizontalAxis()
        {
            // Stores the type first, because the axis creation and the later lookups read
            // _horizontalAxisType.
            _horizontalAxisType = GetHorizontalAxisType();

            IInternalDisplayAxis displayAxis = CreateProbeDisplayAxis(_horizontalAxisType);

            INumericProperty<double> referenceBinding;
            INumericProperty<double> measureBinding;

            ChooseProbeCursorBinding(out referenceBinding, out measureBinding);

            // Adds a reference cursor and a measure cursor on the horizontal axis;
            // InitializeHyperbolicCursors later finds them by usage and axis type.
            CreateAndAddCursor(displayAxis, CursorUsage.Reference, referenceBinding);
            CreateAndAddCursor(displayAxis, CursorUsage.Measure, measureBinding);
        }

        private void InitializeUltrasoundAxis()
        {
            UltrasoundCorrectionType ultrasoundCorrectionType;
            INumericProperty<double> ultrasoundStartBinding;
            INumericProperty<double> ultrasoundRangeBinding;
            // The merged B-scan forces a FullPath correction, binds start and range to the
            // uncorrected A-scan, and switches the axis type to UncorrectedUltrasound.
            if (IsMergedBScanEnabled)
            {
                ultrasoundCorrectionType = UltrasoundCorrectionType.FullPath;
                ultrasoundStartBinding = _soundPathDistanceAxis.UncorrectedAScanStart;
                ultrasoundRangeBinding = _soundPathDistanceAxis.UncorrectedAScanRange;
                _ultrasoundAxisType = AxisType.UncorrectedUltrasound;
            }
            else
            {
                // Without the merged B-scan, the axis follows the group's correction type and the
                // programmed A-scan window.
                ultrasoundCorrectionType = _modelConfiguration.GroupUltrasoundCorrectionType.Value;
                ultrasoundStartBinding = _modelConfiguration.ProgrammedAScanStart;
                ultrasoundRangeBinding = _modelConfiguration.ProgrammedAScanRange;
                _ultrasoundAxisType = AxisType.Ultrasound;
            }
            
            // Only TrueDepth supplies an explicit vertical axis, taken from the angle-corrected
            // provider; any other correction type passes null.
            IAxis ultrasoundAxis = ultrasoundCorrectionType == UltrasoundCorrectionType.TrueDepth
                ? _modelConfiguration.AngleCorrectedBeamFormationPositioningProvider.VerticalAxis
                : null;

            var ultrasoundDisplayAxis = AddDataDisplayAxis(_ultrasoundAxisType, ultrasoundStartBinding,
                ultrasoundRangeBinding, null, null, ultrasoundAxis);

            var internalPair = _modelConfiguration.CreateCursorPositionPair(_ultrasoundAxisType);
            _configurationBoundDisposables.Add(internalPair);

            // TOFD gets dedicated cursors on this axis, which the hyperbolic cursors then pair
            // with the horizontal cursors.
            if (TargetGroup.InternalFormationSettings.IsFormationTofd())
            {
                CreateAndAddTofdCursor(ultrasoundDisplayAxis, CursorUsage.Reference, internalPair.Reference);
                CreateAndAddTofdCursor(ultrasoundDisplayAxis, CursorUsage.Measure, internalPair.Measure);
            }
            else
            {
                CreateAndAddCursor(ultrasoundDisplayAxis, CursorUsage.Reference, internalPair.Reference);
                CreateAndAddCursor(ultrasoundDisplayAxis, CursorUsage.Measure, internalPair.Measure);
            }

            // The axis colour follows the correction type, so merged mode always shows the
            // FullPath colour.
            var color = ColorUtils.GetUltrasoundAxisColor(ultrasoundCorrectionType).Color;
            UpdateDataDisplayAxis(_ultrasoundAxisType, color: color);
            // Each rebuild reapplies the configured zooming mode to the new axis.
            Zoom.IsZoomingModeEnabled.Value = _modelConfiguration.ZoomingModeStatus.Value;
        }

        /// <summary>
        /// Index types get a patch index axis and both scan types get a scan axis; any other type
        /// throws.
        /// </summary>
        private IInternalDisplayAxis CreateProbeDisplayAxis(AxisType axisType)
        {
            if (IsIndexAxis(axisType))
            {
                return CreateIndexDisplayAxis();
            }

            if (IsScanAxis(axisType))
            {
                return CreateScanDisplayAxis();
            }

            throw new InvalidOperationException(string.Format("Unexpected {0} '{1}'.",
                                                            nameof(AxisType), axisType));
        }

        /// <summary>
        /// The axis spans the patch scan limits in the current distance unit at the data area's
        /// scan resolution and shares the scan axis zoom. The property axis is kept for disposal.
        /// </summary>
        IInternalDisplayAxis CreateScanDisplayAxis()
        {
            IModelAxis scanAxis = _modelConfiguration.PatchAxisContainer.Scan;
            var model = new NumericPropertyAxis(scanAxis.Limits,
                                                Units.Instance.DistanceUnitType.ChoiceValue,
                                                _modelConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanResolution);
            _configurationBoundDisposables.Add(model);
            return AddDataDisplayAxis(_horizontalAxisType, model.Start, model.Range, scanAxis.Zoom);
        }

        /// <summary>
        /// Binds to the patch index start and range, with no zoom argument.
        /// </summary>
        IInternalDisplayAxis CreateIndexDisplayAxis()
        {
            IPatch patch = TargetGroup.Patch;
            return AddDataDisplayAxis(AxisType.Index, patch.IndexStart, patch.IndexRange);
        }

        private bool ShouldHyperbolicCursorsBeVisible()
        {
            if (!TargetGroup.InternalFormationSettings.IsFormationTofd())
            {
                return false;
            }

            // Hyperbolic cursors are shown only in acquisition, after the TOFD wedge delay is
            // calibrated, and while cursors are enabled. All three inputs have change handlers
            // that call this check again.
            return _modelConfiguration.StateMachine.CurrentState == State.Acquisition &&
                TargetGroup.CalibrationStates.TofdWedgeDelayCalibrated.Value && _modelConfiguration.ShowCursors.Value;
        }
    }
}
