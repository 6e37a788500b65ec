/*
 * Builds and maintains the 2D/3D scan-plan scene: display rulers, zoom links, perspective, and the
 * overlays drawn over the specimen, probes and formation visualizations. BindToConfiguration
 * creates a configuration and takes one of two paths chosen by SceneType. Probe and wedge previews
 * only get probe solids and rulers. The full scan plan also binds solids, overlays, palettes and
 * change listeners. Rulers are created once per bind and framed by a shared ScanPlanAxis;
 * perspective changes then choose which pair of rulers is active and linked to zoom.
 * UnbindConfiguration undoes the bind in reverse and disposes the configuration, so SceneType must
 * be set before each bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Mesh;
using Minoza.Model.Layout.Overlays.PointsIndicator;
using Minoza.Model.Layout.Overlays.PolylineCursor;
using Minoza.Model.Layout.Overlays.ThreeDimensionalSegment;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Scans
{
    using Layout = Minoza.Model.Layout;

    /// <summary>
    /// Represents a scan plan.
    /// </summary>
    internal sealed class ScanPlan : IScanPlan, IConfigurableScan
    {
        /// <summary>
        /// Pixel sizes of these two dimensions are read on every UpdateAllAxisLimits call to frame
        /// the rulers.
        /// </summary>
        private readonly IDimension _height;
        private readonly IDimension _width;
        /// <summary>
        /// These three flags are fixed at construction and gate which probe, ray-tracing and
        /// formation overlays are shown and refreshed.
        /// </summary>
        private readonly bool _displayProbeAndWedges;
        private readonly bool _displayConventionalRayTracing;
        private readonly bool _displayFormationsVisualizations;
        /// <summary>
        /// Wraps _perspective so callers can read and set it; the setter fans the new value out to
        /// every overlay.
        /// </summary>
        private readonly SimpleValueProperty<Perspective> _perspectiveProperty;
        /// <summary>
        /// Both triggers are created by RegisterToTimeOfFlightDiffractionEvents for the current
        /// group only, and are disposed and set to null on every unregister so they are never
        /// disposed twice.
        /// </summary>
        private PropertyChangeActionTrigger _inspectionTechniqueChangeTrigger;
        private PropertyChangeActionTrigger _crossingDepthPercentageChangeTrigger;
        private readonly IDisplayAxisFactory _displayAxisFactory;
        /// <summary>
        /// Null whenever the instance is unbound; most members test it and fall back to defaults or
        /// skip their work.
        /// </summary>
        private IScanPlanConfiguration _scanConfiguration;
        private readonly MultiAxisZoom _zoom;
        /// <summary>
        /// Each ruler type has a horizontal and a vertical instance; UpdatePerspective activates at
        /// most two of them at a time.
        /// </summary>
        private IInternalDisplayAxis _horizontalIndexAxis;
        private IInternalDisplayAxis _verticalIndexAxis;
        private IInternalDisplayAxis _horizontalScanAxis;
        private IInternalDisplayAxis _verticalScanAxis;
        private IInternalDisplayAxis _depthAxis;
        private IInternalDisplayAxis _paletteAxis;
        /// <summary>
        /// Holds the start and range values that all rulers are bound to, and recomputes them in
        /// UpdateAxisLimits; null until the first bind creates the rulers.
        /// </summary>
        private ScanPlanAxis _scanPlanAxis;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;
        /// <summary>
        /// Value triggers created during a bind; they are disposed and cleared by
        /// UnbindConfiguration.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private readonly ScanPlanProbes _scanPlanProbes = new ScanPlanProbes();
        private readonly ProbeWedgeManagerProbes _probeWedgeManagerProbes = new ProbeWedgeManagerProbes();
        private readonly FormationVisualizations _formationVisualizations = new FormationVisualizations();
        private readonly List<NearField> _nearFields = new List<NearField>();
        private readonly ScanPlanProbesAndGroupsListener _probesAndGroupsListener = new ScanPlanProbesAndGroupsListener();
        /// <summary>
        /// Starts as End and is overwritten by SetDefaultPerspectiveFromSceneType on each bind.
        /// </summary>
        private Perspective _perspective = Layout.Perspective.End;
        private readonly MultiDeviceCurrentGroupNotifier _multiDeviceCurrentGroupNotifier = new MultiDeviceCurrentGroupNotifier();
        /// <summary>
        /// Exposed through PolylineCursors in the order the constructor adds them.
        /// </summary>
        private readonly List<IPolylineCursor> _polylineCursors = new List<IPolylineCursor>();
        private readonly ScanPlanCenterLine _centerLine = new ScanPlanCenterLine();
        private readonly ReferenceBeamWeldIntersection _referenceBeamWeldIntersection = new ReferenceBeamWeldIntersection();
        private readonly List<NearFieldEndPoints> _nearFieldsEndPoints = new List<NearFieldEndPoints>();
        private readonly AxisNameIndicator _primaryAxisNameIndicator = new AxisNameIndicator(true);
        private readonly AxisNameIndicator _secondaryAxisNameIndicator = new AxisNameIndicator(false);
        private readonly OriginValuesIndicator _originValuesIndicator = new OriginValuesIndicator();
        private readonly ObjectMeshControlCollection _objectMeshControls = new ObjectMeshControlCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanPlan"/> class.
        /// </summary>
        /// <param name="height">The height dimension.</param>
        /// <param name="width">The width dimension.</param>
        /// <param name="displayProbesAndWedges">Indicates whether to display probes and wedges.</param>
        /// <param name="displayConventionalRayTracing">Indicates whether to display conventional ray tracing.</param>
        /// <param name="displayFormationsVisualizations">Indicates whether to display formation visualizations.</param>
        /// <param name="displayAxisFactory">The display axis factory.</param>
        /// <param name="zoomCommand">The zoom command.</param>
        /// <param name="applicationSequencesHelper">The application sequences helper.</param>
        public ScanPlan(IDimension height, IDimension width, bool displayProbesAndWedges, bool displayConventionalRayTracing, bool displayFormationsVisualizations, IDisplayAxisFactory displayAxisFactory, IZoomCommand zoomCommand, ApplicationSequencesHelper applicationSequencesHelper)
        {
            // Only the axis factory is null-checked here; the other arguments are stored as given.
            displayAxisFactory.ThrowIfNull(nameof(displayAxisFactory));
            _height = height;
            _width = width;
            _displayProbeAndWedges = displayProbesAndWedges;
            _displayConventionalRayTracing = displayConventionalRayTracing;
            _displayFormationsVisualizations = displayFormationsVisualizations;
            _displayAxisFactory = displayAxisFactory;
            // The zoom wraps the supplied command and is disposed only by Dispose, so it outlives
            // any number of bind and unbind cycles.
            _zoom = new MultiAxisZoom(zoomCommand);
            _applicationSequencesHelper = applicationSequencesHelper;
            // The four cursors are long-lived members, so the list is filled once and never
            // changes afterwards.
            _polylineCursors.Add(_centerLine);
            _polylineCursors.Add(_primaryAxisNameIndicator);
            _polylineCursors.Add(_secondaryAxisNameIndicator);
            _polylineCursors.Add(_originValuesIndicator);
            DisplayAxes = new DisplayAxisCollection();
            // Created last; its getter reads _perspective through a closure, so it always reports
            // the current field value.
            _perspectiveProperty = CreatePerspective();
        }

        /// <summary>
        /// Gets a value indicating whether the scan has a pipeline.
        /// </summary>
        public bool IsUsingPipeline { get { return false; } }

        /// <summary>
        /// Gets or sets an value indicating whether the zoom needs to be resetted.
        /// </summary>
        public bool IsZoomedAutomatically { get; set; }

        /// <summary>
        /// Gets or sets the type of the scene.
        /// </summary>
        public SceneType SceneType { get; set; }

        /// <summary>
        /// Gets a value indicating whether to use only current group.
        /// </summary>
        public bool UseCurrentGroup { get { return false; } }

        /// <summary>
        /// Gets the polyline cursors.
        /// </summary>
        public IReadOnlyList<IPolylineCursor> PolylineCursors => _polylineCursors;

        /// <summary>
        /// Gets the near fields.
        /// </summary>
        public IReadOnlyList<IThreeDimensionalSegment> NearFields => _nearFields;

        /// <summary>
        /// Gets the object mesh controls.
        /// </summary>
        public IReadOnlyList<IObjectMeshControl> ObjectMeshControls => _objectMeshControls.Controls;

        /// <summary>
        /// Gets the specimen parameter updater.
        /// </summary>
        public ISpecimenParameterUpdater SpecimenParameterUpdater => _objectMeshControls.SpecimenParameterUpdater;

        /// <summary>
        /// Gets the scan area parameter updater.
        /// </summary>
        public IScanAreaParameterUpdater ScanAreaParameterUpdater => _objectMeshControls.ScanAreaParameterUpdater;

        /// <summary>
        /// Gets the reference beam weld intersection overlay.
        /// </summary>
        public IReferenceBeamWeldIntersection ReferenceBeamWeldIntersection =>
            _referenceBeamWeldIntersection;

        /// <summary>
        /// Gets the reference beam weld intersection point indicator.
        /// </summary>
        public ITwoDimensionalPointsIndicator ReferenceBeamWeldIntersectionPoint =>
            _referenceBeamWeldIntersection;

        /// <summary>
        /// Gets the near field end points overlay.
        /// </summary>
        public IReadOnlyList<ITwoDimensionalPointsIndicator> NearFieldEndPoints => _nearFieldsEndPoints;

        /// <summary>
        /// Gets the axis used to display UT data.
        /// </summary>
        public DisplayAxisCollection DisplayAxes { get; }

        /// <summary>
        /// Gets the axis used to display UT data.
        /// </summary>
        IDisplayAxisCollection IScanPlan.DisplayAxes => DisplayAxes;

        /// <summary>
        /// Gets the multi axis zoom.
        /// </summary>
        public IMultiAxisZoom Zoom => _zoom;

        /// <summary>
        /// Gets the perspective.
        /// </summary>
        public IValueProperty<Perspective> Perspective => _perspectiveProperty;

        /// <summary>
        /// Gets the palette of tfm aim amplitude.
        /// </summary>
        public IPalette TfmAimAmplitudePalette { get; private set; }

        /// <summary>
        /// Gets the type of the part.
        /// </summary>
        public PartType PartType => _scanConfiguration?.Specimen.PartType.Value ?? PartType.Plate;

        /// <summary>
        /// Gets the specimen solid.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public ITransformableSpecimenSolid SpecimenSolid { get; private set; }

        /// <summary>
        /// Gets the weld solid.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public ITransformableWeldSolid WeldSolid { get; private set; }

        /// <summary>
        /// Gets the custom weld overlay.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public ICustomWeldOverlay CustomWeldOverlay { get; private set; }

        /// <summary>
        /// Gets the specimen.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public ISpecimen Specimen => _scanConfiguration?.Specimen;

        /// <summary>
        /// Gets the scan offset.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public INumericProperty<double> ScanOffset => GetCurrentGroup()?.SourceProbeAssembly.Value?.MechanicalSettings.ScanOffset;

        /// <summary>
        /// Gets the probe solids selector.
        /// </summary>
        public IChoiceProperty<IProbeSolids> ProbeSolidsSelector =>
            IsCustomProbeOrWedgeManager ? _probeWedgeManagerProbes.ProbeSolidsSelector : _scanPlanProbes.ProbeSolidsSelector;

        /// <summary>
        /// Gets the number element solids.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public IObservableReadOnlyList<INumberedElementSolid> NumberedElementSolids =>
            _probeWedgeManagerProbes.NumberedElementSolids;

        /// <summary>
        /// Gets the formation visualizations.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public IFormationVisualizations FormationVisualizations => _formationVisualizations;

        /// <summary>
        /// Gets the scan orientation.
        /// </summary>
        public ScanOrientation ScanOrientation => _scanConfiguration?.ScanOrientation ?? ScanOrientation.Axial;

        /// <summary>
        /// Gets teh conventional inspection technique property.
        /// </summary>
        private IChoiceProperty<InspectionTechnique> ConventionalInspectionTechnique =>
            GetCurrentGroup()?.FormationSettings?.Conventional?.Value?.InspectionTechnique;

        /// <summary>
        /// Probe and wedge previews use the probe-wedge-manager probes and take the preview bind
        /// path; every other scene type uses the scan-plan probes.
        /// </summary>
        private bool IsCustomProbeOrWedgeManager =>
            SceneType == SceneType.ProbePreview || SceneType == SceneType.WedgePreview;

        /// <summary>
        /// Notifies that palettes has changed.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public void OnPalettesChanged()
        {
        }

        /// <summary>
        /// The getter and setter delegates close over this instance. The remaining arguments are
        /// the defaults this property uses, and the third delegate always returns false.
        /// </summary>
        private SimpleValueProperty<Perspective> CreatePerspective()
        {
            return new SimpleValueProperty<Perspective>(
                () => _perspective,
                perspective =>
                {
                    // Setting the value already in use does nothing, so no overlay is updated
                    // twice for the same perspective.
                    if (perspective == _perspective)
                    {
                        return;
                    }

                    // SetPerspective must run first: it stores _perspective and refreshes rulers
                    // and geometry before each overlay is told about the new value.
                    SetPerspective(perspective);
                    _centerLine.SetPerspective(perspective);
                    _primaryAxisNameIndicator.SetPerspective(perspective);
                    _secondaryAxisNameIndicator.SetPerspective(perspective);
                    _originValuesIndicator.SetPerspective(perspective);
                    _scanPlanProbes.SetPerspective(perspective);
                    _referenceBeamWeldIntersection.SetPerspective(perspective);
                    // Each near-field end-point indicator is told separately because the list is
                    // rebuilt whenever formation visualizations change.
                    _nearFieldsEndPoints.ForEach(points => points.SetPerspective(perspective));
                    _objectMeshControls.SetPerspective(perspective);
                },
                () => false,
                default(UnitType),
                default(Color),
                null);
        }

        /// <summary>
        /// Notifies that pixel size has changed.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IScanPlan"/>.
        /// </remarks>
        public void OnPixelSizeChanged()
        {
            // Ruler limits depend on the pixel size of both dimensions, so they are recomputed
            // before the centre line and the weld intersection overlay redraw against them.
            UpdateAllAxisLimits();
            _centerLine.Update();
            _referenceBeamWeldIntersection.Update();
        }

        /// <summary>
        /// Binds the current instance to the configuration data.
        /// </summary>
        /// <param name="scanConfigurationFactory">The scan configuration factory.</param>
        /// <remarks>
        /// Required by <see cref="IConfigurableScan"/>.
        /// </remarks>
        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            // The configuration is created fresh on every bind and is disposed again by
            // UnbindConfiguration.
            _scanConfiguration = scanConfigurationFactory.CreateNoGroup<IScanPlanConfiguration>();
            // The branch depends on SceneType, so the caller must set it before binding; this is
            // the same test as IsCustomProbeOrWedgeManager.
            if (SceneType == SceneType.ProbePreview || SceneType == SceneType.WedgePreview)
            {
                BindToConfigurationForProbePreview();
            }
            else
            {
                BindToConfigurationForScanPlan();
            }
        }

        /// <summary>
        /// Preview scenes show no part or weld, so the specimen, weld and custom weld overlay are
        /// cleared before the preview probes are bound.
        /// </summary>
        private void BindToConfigurationForProbePreview()
        {
            SpecimenSolid = null;
            WeldSolid = null;
            CustomWeldOverlay = null;

            _probeWedgeManagerProbes.BindToConfiguration(_scanConfiguration.DisplaySettings.ProbePreview);
            // SceneType is a preview type here, so ProbeSolidsSelector resolves to the
            // probe-wedge-manager selector. Any change to its list adjusts the margin and reframes
            // the rulers; UnbindConfiguration removes this handler.
            ProbeSolidsSelector.AvailableValues.CollectionChanged += ProbeSolids_CollectionChanged;
            // The rulers must exist before the default perspective is applied, because
            // SetPerspective activates and colours them.
            CreateProbeManagerAxis();
            SetDefaultPerspectiveFromSceneType();
        }

        /// <summary>
        /// Used by both bind paths. It dereferences the current group while creating each ruler, so
        /// a current group must exist at bind time.
        /// </summary>
        private void CreateProbeManagerAxis()
        {
            CreateScanAxes();
            CreateIndexAxes();
            CreateDepthAxis();

            // Axis setup
            _scanPlanAxis = new ScanPlanAxis(5, Tool.Units.Instance.DistanceUnitType.Value);
            // The limits are computed before binding, so each ruler picks up real start and range
            // values as soon as it is bound.
            UpdateAllAxisLimits();
            // Both rulers of one type are bound to the same start and range, so switching between
            // the horizontal and vertical instance keeps the same framing.
            _horizontalIndexAxis.InternalReferenceAxis.BindAll(_scanPlanAxis.IndexAxisStart, _scanPlanAxis.IndexAxisRange);
            _verticalIndexAxis.InternalReferenceAxis.BindAll(_scanPlanAxis.IndexAxisStart, _scanPlanAxis.IndexAxisRange);
            _horizontalScanAxis.InternalReferenceAxis.BindAll(_scanPlanAxis.ScanAxisStart, _scanPlanAxis.ScanAxisRange);
            _verticalScanAxis.InternalReferenceAxis.BindAll(_scanPlanAxis.ScanAxisStart, _scanPlanAxis.ScanAxisRange);
            // This lookup returns _depthAxis, which CreateDepthAxis registered under this key.
            DisplayAxes.InternalDataAxes[AxisType.ScanPlanVolumetricDepth].InternalReferenceAxis.BindAll(_scanPlanAxis.DepthAxisStart, _scanPlanAxis.DepthAxisRange);
        }

        private void BindToConfigurationForScanPlan()
        {
            // In the full scan plan the specimen geometry becomes the solid, and SetPerspective
            // later updates it for each perspective.
            SpecimenSolid = _scanConfiguration.Specimen.Geometry;
            TfmAimAmplitudePalette = _scanConfiguration.Palettes.TfmAimPalettes;

            // The rulers are created before the perspective is set and before any overlay is
            // bound, because the overlays receive their reference axes.
            CreateProbeManagerAxis();

            if (_displayFormationsVisualizations)
            {
                // The TFM aim palette ruler exists only when formation visualizations are enabled;
                // UpdateAimPaletteVisibility and UnbindConfiguration both allow for its absence.
                CreatePaletteAxis(PaletteType.TFMAim);
            }

            WeldSolid = GetWeldSolid();
            CustomWeldOverlay = GetCustomWeldOverlay();
            // The perspective is fixed before the probes and overlays below are bound, so each of
            // them receives the final _perspective.
            SetDefaultPerspectiveFromSceneType();
            // From here on, a change of current group calls OnCurrentGroupChanged, which re-links
            // zoom and the time-of-flight diffraction triggers.
            _multiDeviceCurrentGroupNotifier.BindToConfiguration(_scanConfiguration.Devices.Selector, OnCurrentGroupChanged);
            // The formation visualizations are given UpdateAimPaletteVisibility as a callback, so
            // the palette ruler follows changes in aim visibility.
            _formationVisualizations.BindToConfiguration(_scanConfiguration.Devices, UpdateAimPaletteVisibility, SceneType);
            UpdateFormationVisualizationVisibility();
            UpdateAimPaletteVisibility();
            // Beam calculation runs only on the first transition into the scan plan; see
            // UpdateGroupBeamCollections.
            UpdateGroupBeamCollections();
            // BindScanPlanProbes takes the Scan entry of DisplayAxes, which the perspective
            // applied above has already set to the active scan ruler.
            BindScanPlanProbes();
            // The rulers were framed before the probes were bound: framed again with them.
            UpdateAllAxisLimits();

            var globalPatch = _scanConfiguration.GlobalPatch.BusinessPatch;
            var specimen = _scanConfiguration.Specimen.BusinessSpecimen.Value;
            bool showAnnotations = _scanConfiguration.DisplaySettings.ShowAnnotations;
            UnitSystem unitSystem = _scanConfiguration.DisplaySettings.UnitSystem.Value;

            // The centre line is bound to the horizontal index ruler, which is the horizontal
            // ruler for End, Top and TopAxisReversed perspectives.
            _centerLine.BindToConfiguration(_scanConfiguration.Devices, _horizontalIndexAxis.InternalReferenceAxis, Specimen, globalPatch, _perspective, SceneType);
            _primaryAxisNameIndicator.BindToConfiguration(_perspective, globalPatch, unitSystem, specimen, showAnnotations);
            _secondaryAxisNameIndicator.BindToConfiguration(_perspective, globalPatch, unitSystem, specimen, showAnnotations);
            _originValuesIndicator.BindToConfiguration(_perspective, globalPatch, unitSystem, specimen, showAnnotations);

            // The weld intersection point is placed with the depth and horizontal index rulers,
            // the same pair used for the near-field end points.
            _referenceBeamWeldIntersection.BindToConfiguration(
                _scanConfiguration.Specimen,
                _depthAxis.ReferenceAxis,
                _horizontalIndexAxis.ReferenceAxis,
                _perspective);

            // Any change to the available scan-plan probe solids or to the groups calls
            // UpdateAllAxisLimits, so the rulers keep framing every probe.
            _probesAndGroupsListener.BindToConfiguration(_scanPlanProbes.ProbeSolidsSelector.AvailableValues, _scanConfiguration.Groups, UpdateAllAxisLimits);
            _objectMeshControls.BindToConfiguration(_scanConfiguration, SceneType, _perspective);

            // The initial near fields, visibilities and reference beam are built once before
            // subscribing to Changed, so later changes rebuild them through the same handler.
            OnFormationVisualizationChanged();

            // Events are registered last, so none of the handlers runs against a half-bound scene.
            RegisterToScanPlanEvents();
        }

        /// <summary>
        /// Everything registered here is undone by UnregisterFromScanPlanEvents together with the
        /// observer disposal in UnbindConfiguration.
        /// </summary>
        private void RegisterToScanPlanEvents()
        {
            _formationVisualizations.Changed += OnFormationVisualizationChanged;

            // The trigger is kept in _observers so that UnbindConfiguration can dispose it.
            _observers.Add(PropertyChangeActionTriggerFactory
                .CreateValueActionTrigger(_scanConfiguration.IsGroupProbeVisualizationModeCurrent, _ => OnVisualizationModeChanged()));
            // The rulers are framed again in the new distance unit.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Tool.Units.Instance.DistanceUnitType, _ => UpdateAllAxisLimits()));

            // Registers triggers on the current group's conventional inspection technique and
            // crossing depth, when that group has them.
            RegisterToTimeOfFlightDiffractionEvents();

            if (_scanConfiguration != null)
            {
                _scanConfiguration.Specimen.BusinessSpecimen.ValueChanged += OnBusinessSpecimenChanged;
                _scanConfiguration.GlobalPatch.BusinessPatch.AxisReferenceChanged += OnAxisReferenceChanged;
                _scanConfiguration.DisplaySettings.ShowAnnotationsChanged += OnShowAnnotationsChanged;
                _scanConfiguration.Inspection.Patch.IsScanAxisHorizontalChanged += OnIsScanAxisHorizontalChanged;
            }
        }

        /// <summary>
        /// Mirrors RegisterToScanPlanEvents; the value triggers in _observers are disposed
        /// separately by UnbindConfiguration.
        /// </summary>
        private void UnregisterFromScanPlanEvents()
        {
            if (_scanConfiguration != null)
            {
                _scanConfiguration.Specimen.BusinessSpecimen.ValueChanged -= OnBusinessSpecimenChanged;
                _scanConfiguration.GlobalPatch.BusinessPatch.AxisReferenceChanged -= OnAxisReferenceChanged;
                _scanConfiguration.DisplaySettings.ShowAnnotationsChanged -= OnShowAnnotationsChanged;
                _scanConfiguration.Inspection.Patch.IsScanAxisHorizontalChanged -= OnIsScanAxisHorizontalChanged;
            }

            _formationVisualizations.Changed -= OnFormationVisualizationChanged;
            UnregisterFromTimeOfFlightDiffractionEvents();
        }

        /// <summary>
        /// A change of the patch axis reference moves the origin, so the ruler limits are
        /// recomputed.
        /// </summary>
        private void OnAxisReferenceChanged()
        {
            UpdateAllAxisLimits();
        }

        /// <summary>
        /// Reads the setting again at event time and pushes it to every overlay that shows
        /// annotations.
        /// </summary>
        private void OnShowAnnotationsChanged()
        {
            bool showAnnotations = _scanConfiguration.DisplaySettings.ShowAnnotations;
            _scanPlanProbes.SetAnnotationsVisibility(showAnnotations);
            _primaryAxisNameIndicator.SetAnnotationsVisibility(showAnnotations);
            _secondaryAxisNameIndicator.SetAnnotationsVisibility(showAnnotations);
            _originValuesIndicator.SetAnnotationsVisibility(showAnnotations);
        }

        /// <summary>
        /// Ruler colours depend on whether the scan axis is horizontal, so they are recomputed, and
        /// the mesh controls are told as well.
        /// </summary>
        private void OnIsScanAxisHorizontalChanged()
        {
            UpdateAxisColor();
            _objectMeshControls.OnIsScanAxisHorizontalChanged();
        }

        /// <summary>
        /// Runs the full beam calculation once per transition sequence. The flag is cleared only
        /// after the loop, so an unbound call leaves it set for the next bind.
        /// </summary>
        private void UpdateGroupBeamCollections()
        {
            if (!_applicationSequencesHelper.FirstTransitionToScanPlan)
            {
                return;
            }

            if (_scanConfiguration == null)
            {
                return;
            }

            var groups = _scanConfiguration.Groups.GetAsInternalGroupCollection();
            foreach (var group in groups)
            {
                // Groups without a phased-array or conventional business group are skipped through
                // the null-conditional chain.
                group?.BusinessPhasedArrayConventionalGroup?.CalculateAndConfigureBeams(false, true);
            }

            _applicationSequencesHelper.FirstTransitionToScanPlan = false;
        }

        /// <summary>
        /// Unbinds the current instance from the configuration data.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="IConfigurableScan"/>.
        /// </remarks>
        public void UnbindConfiguration()
        {
            // Overlays are unbound first, while the rulers and the configuration they read from
            // still exist.
            _centerLine.UnbindFromConfiguration();
            _primaryAxisNameIndicator.UnbindFromConfiguration();
            _secondaryAxisNameIndicator.UnbindFromConfiguration();
            _originValuesIndicator.UnbindFromConfiguration();
            _referenceBeamWeldIntersection.UnbindFromConfiguration();
            _probesAndGroupsListener.UnbindFromConfiguration();
            _objectMeshControls.UnbindFromConfiguration();

            // Releases the start and range bindings of the four scan and index rulers; the depth
            // ruler is cleared with DisplayAxes below.
            UnbindAxes();

            // The palette ruler exists only if the scan-plan path created it, so it is looked up
            // instead of assumed.
            if (DisplayAxes.InternalPaletteAxes.TryGetValue(PaletteType.TFMAim, out var paletteAxis))
            {
                paletteAxis.InternalReferenceAxis.UnbindAll();
            }

            // ProbeSolidsSelector again depends on SceneType, so the handler is removed from the
            // same selector it was added to as long as SceneType has not changed since the bind.
            if (ProbeSolidsSelector != null)
            {
                ProbeSolidsSelector.AvailableValues.CollectionChanged -= ProbeSolids_CollectionChanged;
            }

            UnregisterFromScanPlanEvents();
            // Disposing each value trigger stops its callback before the configuration it observes
            // is disposed.
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();
            _formationVisualizations.UnbindFromConfiguration();
            _scanPlanProbes.UnbindFromConfiguration();
            _probeWedgeManagerProbes.UnbindFromConfiguration();
            _multiDeviceCurrentGroupNotifier.UnbindFromConfiguration();
            // DisplayAxes is cleared before the ruler fields are disposed and set to null, so a
            // later bind can register fresh rulers under the same keys.
            DisplayAxes.ClearAndDisposeElements();
            ClearAndDisposeScanAxes();
            // The configuration belongs to this instance and is disposed here; setting it to null
            // makes the null-guarded members fall back to their defaults.
            _scanConfiguration?.Dispose();
            _scanConfiguration = null;
        }

        /// <summary>
        /// Configures the pipeline.
        /// </summary>
        /// <param name="pipelineConfigurator">The pipeline configurator.</param>
        /// <exception cref="InvalidOperationException">This scan does not need to configure the pipeline.</exception>
        /// <remarks>
        /// Required by <see cref="IConfigurableScan"/>.
        /// </remarks>
        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            // IsUsingPipeline always returns false, so this scan has no pipeline to configure and
            // the call always throws.
            throw new InvalidOperationException("This scan does not need to configure the business pipeline.");
        }

        /// <summary>
        /// Releases all the resources used by the current instance.
        /// </summary>
        public void Dispose()
        {
            // Unbinding first releases everything tied to the configuration; the rest of the
            // members live for the whole instance and are disposed only here.
            UnbindConfiguration();
            _centerLine.Dispose();
            _primaryAxisNameIndicator.Dispose();
            _secondaryAxisNameIndicator.Dispose();
            _objectMeshControls.Dispose();
            DisplayAxes.Dispose();
            _zoom?.Dispose();
            _scanPlanProbes.Dispose();
            _probeWedgeManagerProbes.Dispose();
            _multiDeviceCurrentGroupNotifier.Dispose();
            _probesAndGroupsListener.Dispose();
            // Near fields and their end points are disposed and the lists emptied; they are not
            // touched by UnbindConfiguration.
            ClearNearField();
            ClearNearFieldEndPoints();
            _observers.Clear();
            UnregisterFromTimeOfFlightDiffractionEvents();
            _formationVisualizations.Dispose();
        }

        /// <summary>
        /// Returns volume position in scanner coordinates in 3D.
        /// </summary>
        /// <returns>Returns volume position in scanner coordinates in 3D.</returns>
        public VolumePosition GetOriginOffsets3d()
        {
            // When unbound there is no specimen or patch, so the origin is at zero on all three
            // axes.
            if (_scanConfiguration == null)
            {
                return new VolumePosition(0, 0, 0);
            }

            var specimenOffsets = _scanConfiguration.Specimen.GetOriginOffsets3d();
            UnitType unitType = _scanConfiguration.DisplaySettings.DistanceUnit;
            // The patch offsets are read in the display distance unit, the same unit the specimen
            // offsets are added to.
            VolumePosition patchOffsets = ScanPlanAxis.GetPatchOriginOffsets3d(_scanConfiguration.GlobalPatch, unitType);
            // Each component is the sum of the specimen and patch offsets; for example, a specimen
            // depth offset of 2 and a patch depth offset of 3 give a depth of 5.
            return new VolumePosition(
                specimenOffsets.Depth + patchOffsets.Depth,
                specimenOffsets.Index + patchOffsets.Index,
                specimenOffsets.Scan + patchOffsets.Scan);
        }

        /// <summary>
        /// Entries may be null, so each is disposed through a null-conditional call before the list
        /// is emptied.
        /// </summary>
        private void ClearNearField()
        {
            foreach (var nearField in _nearFields)
            {
                nearField?.Dispose();
            }

            _nearFields.Clear();
        }

        private void ClearNearFieldEndPoints()
        {
            foreach (var nearFieldEndPoint in _nearFieldsEndPoints)
            {
                nearFieldEndPoint?.Dispose();
            }

            _nearFieldsEndPoints.Clear();
        }

        /// <summary>
        /// Rebuilds the near fields from scratch, one per formation visualization, each reading the
        /// current unit system, near-field display setting, specimen, inspection type and scene
        /// type.
        /// </summary>
        private void UpdateNearField()
        {
            ClearNearField();
            foreach (var formationVisualization in _formationVisualizations.InternalItems)
            {
                NearField nearField = new NearField(
                    formationVisualization,
                    _scanConfiguration.DisplaySettings.UnitSystem.Value,
                    _scanConfiguration.DisplaySettings.ShowNearField,
                    Specimen,
                    _scanConfiguration.Inspection.Type,
                    SceneType);
                _nearFields.Add(nearField);
            }

            // End points are derived from the near fields, so they are rebuilt right after them,
            // one indicator per near field.
            UpdateNearFieldsEndPoints();
        }

        private void UpdateNearFieldsEndPoints()
        {
            ClearNearFieldEndPoints();
            foreach (var nearField in _nearFields)
            {
                NearFieldEndPoints nearFieldsEndPoints = new NearFieldEndPoints();
                // Each indicator is placed with the depth and horizontal index rulers and takes
                // the current perspective value; later perspective changes reach it through the
                // perspective property setter.
                nearFieldsEndPoints.BindToConfiguration(
                    _depthAxis.ReferenceAxis,
                    _horizontalIndexAxis.ReferenceAxis,
                    nearField,
                    Perspective.Value,
                    _scanConfiguration.GlobalPatch,
                    _scanConfiguration.DisplaySettings.UnitSystem.Value);
                _nearFieldsEndPoints.Add(nearFieldsEndPoints);
            }
        }

        /// <summary>
        /// Null-conditional calls let this run when the rulers were never created or were already
        /// disposed and set to null.
        /// </summary>
        private void UnbindAxes()
        {
            _horizontalScanAxis?.InternalReferenceAxis.UnbindAll();
            _verticalScanAxis?.InternalReferenceAxis.UnbindAll();
            _horizontalIndexAxis?.InternalReferenceAxis.UnbindAll();
            _verticalIndexAxis?.InternalReferenceAxis.UnbindAll();
        }

        /// <summary>
        /// With no current group nothing changes, and any triggers registered for the previous
        /// group stay in place.
        /// </summary>
        private void OnCurrentGroupChanged()
        {
            IInternalGroup currentGroup = GetCurrentGroup();
            if (currentGroup != null)
            {
                UnregisterFromTimeOfFlightDiffractionEvents();
            }

            if (currentGroup == null)
            {
                return;
            }

            // The zoom bindings and the time-of-flight diffraction triggers are moved to the new
            // group before the overlays that depend on it refresh.
            UpdateAxisZoomBindings(currentGroup);
            RegisterToTimeOfFlightDiffractionEvents();

            // ReferenceBeamWeldIntersection
            _referenceBeamWeldIntersection.SetCurrentReferenceBeam(GetCurrentReferenceBeam(currentGroup));
            _referenceBeamWeldIntersection.Update();

            // Visibility is recomputed only when at least one of the two overlay types is enabled
            // for this scene.
            if (_displayFormationsVisualizations || _displayConventionalRayTracing)
            {
                UpdateFormationVisualizationVisibility();
                UpdateAimPaletteVisibility();
            }
        }

        /// <summary>
        /// Each ruler type gets one identifier built from the group ID and axis type, and both
        /// rulers of a type share it, so the horizontal and vertical instances follow the same zoom
        /// and pan.
        /// </summary>
        private void UpdateAxisZoomBindings(IInternalGroup currentGroup)
        {
            var id = ZoomPanIdentifier.Create(currentGroup.ID, AxisType.ScanPlanVolumetricDepth);
            var zoomPan = currentGroup.Zooms.GetZoomPan(AxisType.ScanPlanVolumetricDepth);
            _depthAxis.InternalZoom.UpdateReferenceZoomPan(id, zoomPan);
            id = ZoomPanIdentifier.Create(currentGroup.ID, AxisType.Scan);
            zoomPan = currentGroup.Zooms.GetZoomPan(AxisType.Scan);
            _horizontalScanAxis.InternalZoom.UpdateReferenceZoomPan(id, zoomPan);
            _verticalScanAxis.InternalZoom.UpdateReferenceZoomPan(id, zoomPan);
            id = ZoomPanIdentifier.Create(currentGroup.ID, AxisType.Index);
            zoomPan = currentGroup.Zooms.GetZoomPan(AxisType.Index);
            _horizontalIndexAxis.InternalZoom.UpdateReferenceZoomPan(id, zoomPan);
            _verticalIndexAxis.InternalZoom.UpdateReferenceZoomPan(id, zoomPan);
        }

        /// <summary>
        /// Switching between the all-groups and current-group modes changes which probes are shown,
        /// but only when probes and wedges are displayed at all.
        /// </summary>
        private void OnVisualizationModeChanged()
        {
            if (_displayProbeAndWedges)
            {
                _scanPlanProbes.SetDisplayCurrentProbeOnly(_scanConfiguration.IsGroupProbeVisualizationModeCurrent.Value);
            }

            if (_displayFormationsVisualizations || _displayConventionalRayTracing)
            {
                UpdateFormationVisualizationVisibility();
            }
        }

        /// <summary>
        /// The triggers are rebuilt because whether they exist depends on the group's technique;
        /// the trigger that invoked this handler is disposed and replaced.
        /// </summary>
        private void OnConventionalInspectionTechniqueChanged(InspectionTechnique technique)
        {
            UnregisterFromTimeOfFlightDiffractionEvents();
            if (_displayFormationsVisualizations || _displayConventionalRayTracing)
            {
                UpdateFormationVisualizationVisibility();
            }

            RegisterToTimeOfFlightDiffractionEvents();
        }

        private void OnProbeAssemblyCrossingDepthPercentageChanged()
        {
            // Refreshes when formation visualizations are on, or when ray tracing is on and the
            // technique is pitch-catch; for example, with formations off, ray tracing on and
            // pulse-echo, nothing is refreshed.
            if (_displayFormationsVisualizations ||
                (ConventionalInspectionTechnique?.Value == InspectionTechnique.PitchCatch
                && _displayConventionalRayTracing))
            {
                UpdateFormationVisualizationVisibility();
            }
        }

        /// <summary>
        /// Reads the group mode and the current group at call time, so it needs a bound
        /// configuration.
        /// </summary>
        private void UpdateFormationVisualizationVisibility()
        {
            // This is the negation of the current-group visualization mode.
            bool showConventionalRayTracingOnly = !_scanConfiguration.IsGroupProbeVisualizationModeCurrent.Value;
            var currentGroup = GetCurrentGroup();
            _formationVisualizations.UpdateFormationsVisibility(
                showConventionalRayTracingOnly,
                currentGroup,
                _displayFormationsVisualizations,
                _displayConventionalRayTracing,
                _perspective);
        }

        /// <summary>
        /// Does nothing when no TFM aim palette ruler exists, which is the case in previews and
        /// when formation visualizations are disabled.
        /// </summary>
        private void UpdateAimPaletteVisibility()
        {
            bool shouldDisplayAimPalette = GetShouldDisplayAimPalette();
            if (DisplayAxes.InternalPaletteAxes.TryGetValue(PaletteType.TFMAim, out var paletteAxis))
            {
                if (shouldDisplayAimPalette)
                {
                    paletteAxis.InternalElements.ActivateAll();
                }
                else
                {
                    paletteAxis.InternalElements.DeactivateAll();
                }
            }
        }

        /// <summary>
        /// The palette is shown only when formation visualizations are enabled and at least one of
        /// them has a TFM aim that is visible.
        /// </summary>
        private bool GetShouldDisplayAimPalette()
        {
            if (!_displayFormationsVisualizations)
            {
                return false;
            }

            return _formationVisualizations.Items
                .Any(f => f.TotalFocusingMethodVisualization.Aim != null && f.TotalFocusingMethodVisualization.IsAimVisible);
        }

        /// <summary>
        /// A new specimen changes the framing, so the limits are recomputed before the indicators
        /// and mesh controls pick up the new specimen.
        /// </summary>
        private void OnBusinessSpecimenChanged(object sender, EventArgs e)
        {
            UpdateAllAxisLimits();

            var specimen = _scanConfiguration.Specimen.BusinessSpecimen.Value;
            _primaryAxisNameIndicator.SetSpecimen(specimen);
            _secondaryAxisNameIndicator.SetSpecimen(specimen);
            _originValuesIndicator.SetSpecimen(specimen);
            _objectMeshControls.OnSpecimenChanged();
        }

        /// <summary>
        /// The margin is updated before the limits so the new framing already uses it.
        /// </summary>
        private void ProbeSolids_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateCustomProbeMarginPercentage();
            UpdateAllAxisLimits();
        }

        /// <summary>
        /// Does nothing while unbound or before the first bind creates _scanPlanAxis. Both probe
        /// lists are passed; ScanPlanAxis receives SceneType along with them.
        /// </summary>
        private void UpdateAllAxisLimits()
        {
            if (_scanConfiguration == null)
            {
                return;
            }

            _scanPlanAxis?.UpdateAxisLimits(
                SceneType,
                _probeWedgeManagerProbes.ProbeSolidsSelector.AvailableValues,
                _scanPlanProbes.ProbeSolidsSelector.AvailableValues,
                _scanConfiguration.Groups,
                _width.RealSizePixels.Value,
                _height.RealSizePixels.Value,
                _perspective,
                _scanConfiguration.Specimen,
                _scanConfiguration.GlobalPatch);
        }

        /// <summary>
        /// Unlike SetPerspective, this writes the margin even when it has not changed.
        /// </summary>
        private void UpdateCustomProbeMarginPercentage()
        {
            if (_scanPlanAxis != null)
            {
                _scanPlanAxis.MarginPercentage = GetCustomProbesMarginPercentage();
            }
        }

        /// <summary>
        /// Reads _perspective, so callers must store the new perspective before calling. No custom
        /// probe gives 5; a wedge in the 3D perspective gives 80; every other probe key type gives
        /// 15.
        /// </summary>
        private double GetCustomProbesMarginPercentage()
        {
            var probeData = _scanConfiguration?.CustomProbe;
            if (probeData == null)
            {
                return 5;
            }

            if (probeData.ProbeKey.ProbeKeyType == ProbeKeyType.Wedge && _perspective == Layout.Perspective.ThreeDimensional)
            {
                return 80;
            }

            switch (probeData.ProbeKey.ProbeKeyType)
            {
                case ProbeKeyType.Probe:
                    return 15;
                case ProbeKeyType.Wedge:
                    return 15;
                default:
                    return 15;
            }
        }

        /// <summary>
        /// Everything derived from the formation visualizations is rebuilt, including near fields
        /// and end points, and the reference beam is picked again for the current group.
        /// </summary>
        private void OnFormationVisualizationChanged()
        {
            UpdateFormationVisualizationVisibility();
            UpdateAimPaletteVisibility();
            UpdateNearField();
            _referenceBeamWeldIntersection.SetCurrentReferenceBeam(GetCurrentReferenceBeam());
        }

        /// <summary>
        /// WedgePreview uses TopAxisReversed; PartAndWeld, ProbeAndWedge and Scanning use 3D; the
        /// other listed scene types use End. An unlisted scene type keeps the previous perspective.
        /// </summary>
        private void SetDefaultPerspectiveFromSceneType()
        {
            switch (SceneType)
            {
                case SceneType.WedgePreview:
                    SetPerspective(Layout.Perspective.TopAxisReversed);
                    break;
                case SceneType.ProbePreview:
                case SceneType.None:
                    SetPerspective(Layout.Perspective.End);
                    break;
                case SceneType.PartAndWeld:
                case SceneType.ProbeAndWedge:
                case SceneType.Scanning:
                    SetPerspective(Layout.Perspective.ThreeDimensional);
                    break;
                case SceneType.FocalLaw:
                case SceneType.CalibrationGroups:
                case SceneType.Report:
                    SetPerspective(Layout.Perspective.End);
                    break;
            }

            // SetPerspective bypasses the property setter, so listeners are notified explicitly,
            // even when the perspective did not change.
            _perspectiveProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Central perspective change: store the value, update the solid, reframe the rulers,
        /// switch the active rulers, then update all probe and group geometry.
        /// </summary>
        private void SetPerspective(Perspective perspective)
        {
            _perspective = perspective;
            SpecimenSolid?.UpdateSolid(_perspective);

            if (_scanPlanAxis != null)
            {
                double marginPercentage = _scanPlanAxis.MarginPercentage;
                double newMarginPercentage = GetCustomProbesMarginPercentage();
                // The margin is written only when it really differs; for example, a custom wedge
                // going from End to 3D changes it from 15 to 80.
                if (!marginPercentage.AreApproximatelyEqual(newMarginPercentage))
                {
                    _scanPlanAxis.MarginPercentage = newMarginPercentage;
                }

                // Limits are recomputed on every perspective change because the framing depends on
                // _perspective as well as on the margin.
                UpdateAllAxisLimits();
            }

            UpdatePerspective();
            UpdateAllProbesGeometry();
            UpdateAllGroupsGeometry();
        }

        private void UpdatePerspective()
        {
            // Before the first bind no rulers exist, so there is nothing to activate or colour.
            if (_depthAxis == null)
            {
                return;
            }

            UpdatePerspective(_perspective);
            if (_displayFormationsVisualizations)
            {
                UpdateFormationVisualizationVisibility();
                UpdateAimPaletteVisibility();
            }
        }

        /// <summary>
        /// Only the five data rulers are deactivated; the palette ruler is handled by
        /// UpdateAimPaletteVisibility.
        /// </summary>
        private void DeactivateAllAxis()
        {
            _horizontalIndexAxis.InternalElements.DeactivateAll();
            _horizontalScanAxis.InternalElements.DeactivateAll();
            _verticalScanAxis.InternalElements.DeactivateAll();
            _verticalIndexAxis.InternalElements.DeactivateAll();
            _depthAxis.InternalElements.DeactivateAll();
        }

        private void ActivateAxis(IInternalDisplayAxis horizontalAxis, IInternalDisplayAxis verticalAxis)
        {
            // With no current group the rulers keep their previous activation, and they stay
            // unlinked from zoom because UpdatePerspective has already unlinked all of them.
            IInternalGroup currentGroup = GetCurrentGroup();
            if (currentGroup == null)
            {
                return;
            }

            DeactivateAllAxis();
            horizontalAxis.InternalElements.ActivateAll();
            verticalAxis.InternalElements.ActivateAll();

            uint deviceId = currentGroup.ID;
            // Both active rulers are linked to the zoom under the current group's ID, so zoom
            // commands act on this group's view.
            _zoom.LinkAxis(deviceId, horizontalAxis);
            _zoom.LinkAxis(deviceId, verticalAxis);

            // DisplayAxes entries for Scan and Index are repointed at whichever ruler of that type
            // is now active; for example, Top sets Scan to the vertical scan ruler and Index to
            // the horizontal index ruler.
            if (horizontalAxis.InternalReferenceAxis.Type == AxisType.Scan)
            {
                DisplayAxes.InternalDataAxes[AxisType.Scan] = horizontalAxis;
            }

            if (horizontalAxis.InternalReferenceAxis.Type == AxisType.Index)
            {
                DisplayAxes.InternalDataAxes[AxisType.Index] = horizontalAxis;
            }

            if (verticalAxis.InternalReferenceAxis.Type == AxisType.Scan)
            {
                DisplayAxes.InternalDataAxes[AxisType.Scan] = verticalAxis;
            }

            if (verticalAxis.InternalReferenceAxis.Type == AxisType.Index)
            {
                DisplayAxes.InternalDataAxes[AxisType.Index] = verticalAxis;
            }
        }

        private void UpdatePerspective(Perspective perspective)
        {
            // All zoom links are removed first so that only the newly active pair is linked
            // afterwards.
            _zoom.UnlinkAll();
            UpdateAxisColor();
            // End shows index against depth, Side shows scan against depth, both Top variants show
            // index against scan, and 3D shows no ruler; any other value throws
            // NotSupportedException.
            switch (perspective)
            {
                case Layout.Perspective.End:
                    ActivateAxis(_horizontalIndexAxis, _depthAxis);
                    break;
                case Layout.Perspective.Side:
                    ActivateAxis(_horizontalScanAxis, _depthAxis);
                    break;
                case Layout.Perspective.Top:
                case Layout.Perspective.TopAxisReversed:
                    ActivateAxis(_horizontalIndexAxis, _verticalScanAxis);
                    break;
                case Layout.Perspective.ThreeDimensional:
                    DeactivateAllAxis();
                    break;
                default:
                    throw new NotSupportedException($"Invalid or unsupported perspective '{perspective}'.");
            }
        }

        private void UpdateAxisColor()
        {
            // Preview scenes are always treated as having a horizontal scan axis.
            var isProbeManager = SceneType == SceneType.ProbePreview ||
                                 SceneType == SceneType.WedgePreview;
            // Reads the inspection patch without a null check, so this runs only while a
            // configuration is bound.
            var isHorz = _scanConfiguration.Inspection.Patch.IsScanAxisHorizontal || isProbeManager;
            // When the scan axis is not horizontal, the index and scan colours are swapped on the
            // rulers; TopAxisReversed always uses the swapped pair, and 3D shows no rulers.
            switch (_perspective)
            {
                case Layout.Perspective.End:
                    if (isHorz)
                    {
                        _horizontalIndexAxis.SetRulerColor(UltrasoundColors.PartIndexRulerColor);
                    }
                    else
                    {
                        _horizontalIndexAxis.SetRulerColor(UltrasoundColors.PartScanRulerColor);
                    }

                    break;
                case Layout.Perspective.Side:
                    if (isHorz)
                    {
                        _horizontalScanAxis.SetRulerColor(UltrasoundColors.PartScanRulerColor);
                    }
                    else
                    {
                        _horizontalScanAxis.SetRulerColor(UltrasoundColors.PartIndexRulerColor);
                    }

                    break;
                case Layout.Perspective.Top:
                    if (isHorz)
                    {
                        _verticalScanAxis.SetRulerColor(UltrasoundColors.PartScanRulerColor);
                        _horizontalIndexAxis.SetRulerColor(UltrasoundColors.PartIndexRulerColor);
                    }
                    else
                    {
                        _verticalScanAxis.SetRulerColor(UltrasoundColors.PartIndexRulerColor);
                        _horizontalIndexAxis.SetRulerColor(UltrasoundColors.PartScanRulerColor);
                    }

                    break;
                case Layout.Perspective.TopAxisReversed:
                    _verticalScanAxis.SetRulerColor(UltrasoundColors.PartIndexRulerColor);
                    _horizontalIndexAxis.SetRulerColor(UltrasoundColors.PartScanRulerColor);
                    break;
                case Layout.Perspective.ThreeDimensional:
                    break;
            }
        }

        private ITransformableWeldSolid GetWeldSolid()
        {
            return _scanConfiguration.Specimen.WeldGeometry;
        }

        private ICustomWeldOverlay GetCustomWeldOverlay()
        {
            return _scanConfiguration.Specimen.CustomWeldOverlay;
        }

        /// <summary>
        /// The depth ruler takes the current group's zoom and pan for volumetric depth and grows
        /// upward from the bottom dock.
        /// </summary>
        private void CreateDepthAxis()
        {
            var currentGroup = GetCurrentGroup();
            var zoomPan = currentGroup.Zooms.GetZoomPan(AxisType.ScanPlanVolumetricDepth);
            uint deviceId = currentGroup.ID;
            _depthAxis = _displayAxisFactory.Create(AxisType.ScanPlanVolumetricDepth, deviceId, zoomPan);
            _depthAxis.DockPosition = DockPosition.Bottom;
            _depthAxis.Direction = Direction.BottomToTop;
            _depthAxis.InternalZoom.IsZoomable = true;
            DisplayAxes.InternalDataAxes.Add(AxisType.ScanPlanVolumetricDepth, _depthAxis);
        }

        /// <summary>
        /// Both scan rulers share one zoom and pan. Only the horizontal one is registered under
        /// Scan, until ActivateAxis repoints that entry.
        /// </summary>
        private void CreateScanAxes()
        {
            var currentGroup = GetCurrentGroup();

            var zoomPan = currentGroup.Zooms.GetZoomPan(AxisType.Scan);
            uint deviceId = currentGroup.ID;
            _horizontalScanAxis = _displayAxisFactory.Create(AxisType.Scan, deviceId, zoomPan, Orientation.Horizontal);
            _horizontalScanAxis.DockPosition = DockPosition.Top;
            _horizontalScanAxis.Direction = Direction.LeftToRight;
            _horizontalScanAxis.InternalZoom.IsZoomable = true;
            _verticalScanAxis = _displayAxisFactory.Create(AxisType.Scan, deviceId, zoomPan, Orientation.Vertical);
            _verticalScanAxis.DockPosition = DockPosition.Bottom;
            _verticalScanAxis.Direction = Direction.TopToBottom;
            _verticalScanAxis.InternalZoom.IsZoomable = true;
            DisplayAxes.InternalDataAxes.Add(AxisType.Scan, _horizontalScanAxis);
        }

        /// <summary>
        /// Unlike the scan rulers, the vertical index ruler is registered first under Index;
        /// ActivateAxis repoints it when a horizontal index ruler becomes active.
        /// </summary>
        private void CreateIndexAxes()
        {
            var currentGroup = GetCurrentGroup();
            var zoomPan = currentGroup.Zooms.GetZoomPan(AxisType.Index);
            uint deviceId = currentGroup.ID;
            _horizontalIndexAxis = _displayAxisFactory.Create(AxisType.Index, deviceId, zoomPan, Orientation.Horizontal);
            _horizontalIndexAxis.DockPosition = DockPosition.Top;
            _horizontalIndexAxis.Direction = Direction.LeftToRight;
            _horizontalIndexAxis.InternalZoom.IsZoomable = true;
            _verticalIndexAxis = _displayAxisFactory.Create(AxisType.Index, deviceId, zoomPan, Orientation.Vertical);
            _verticalIndexAxis.DockPosition = DockPosition.Bottom;
            _verticalIndexAxis.Direction = Direction.TopToBottom;
            _verticalIndexAxis.InternalZoom.IsZoomable = true;
            DisplayAxes.InternalDataAxes.Add(AxisType.Index, _verticalIndexAxis);
        }

        /// <summary>
        /// The scan ruler taken from DisplayAxes depends on the active perspective, while index and
        /// depth are always the horizontal index ruler and the depth ruler.
        /// </summary>
        private void BindScanPlanProbes()
        {
            var scanAxis = DisplayAxes.InternalDataAxes[AxisType.Scan];

            _scanPlanProbes.BindToConfiguration(
                _scanConfiguration.Devices,
                Specimen,
                scanAxis.InternalReferenceAxis,
                _horizontalIndexAxis.InternalReferenceAxis,
                _depthAxis.InternalReferenceAxis,
                _perspective,
                SceneType,
                _displayProbeAndWedges,
                _scanConfiguration.IsGroupProbeVisualizationModeCurrent.Value,
                _scanConfiguration.DisplaySettings,
                _scanConfiguration.GlobalPatch);
        }

        /// <summary>
        /// The fields are set to null after disposal so a repeated unbind, as Dispose does after an
        /// earlier unbind, skips them through the null-conditional calls.
        /// </summary>
        private void ClearAndDisposeScanAxes()
        {
            _horizontalIndexAxis?.Dispose();
            _horizontalScanAxis?.Dispose();
            _verticalIndexAxis?.Dispose();
            _verticalScanAxis?.Dispose();
            _paletteAxis?.Dispose();
            _horizontalIndexAxis = null;
            _horizontalScanAxis = null;
            _verticalIndexAxis = null;
            _verticalScanAxis = null;
            _paletteAxis = null;
        }

        /// <summary>
        /// The palette ruler is created disconnected and bound to the TFM aim amplitude start and
        /// range; its first element must exist to receive the TFM aim palette.
        /// </summary>
        private void CreatePaletteAxis(PaletteType paletteType)
        {
            _paletteAxis = _displayAxisFactory.CreateDisconnected(paletteType);
            _paletteAxis.InternalReferenceAxis.BindAll(_scanConfiguration.TfmAimAmplitudeAxisStart, _scanConfiguration.TfmAimAmplitudeAxisRange);
            _paletteAxis.Elements[0].PaletteBar.ModelPalette.Value = _scanConfiguration.Palettes.TfmAimPalettes;
            DisplayAxes.InternalPaletteAxes.Add(paletteType, _paletteAxis);
        }

        private void RegisterToTimeOfFlightDiffractionEvents()
        {
            // Triggers are created only when the current group has a conventional technique value;
            // otherwise both fields stay as they were.
            if (ConventionalInspectionTechnique?.Value != null)
            {
                _inspectionTechniqueChangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                    ConventionalInspectionTechnique, OnConventionalInspectionTechniqueChanged);

                // The crossing-depth trigger is optional and exists only when the source probe
                // assembly exposes that property.
                var crossingDepthPercentage = GetCurrentGroup().SourceProbeAssembly?.Value.CrossingDepthPercentage;
                if (crossingDepthPercentage != null)
                {
                    _crossingDepthPercentageChangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                        crossingDepthPercentage, _ => OnProbeAssemblyCrossingDepthPercentageChanged());
                }
            }
        }

        private void UnregisterFromTimeOfFlightDiffractionEvents()
        {
            _inspectionTechniqueChangeTrigger?.Dispose();
            _inspectionTechniqueChangeTrigger = null;

            _crossingDepthPercentageChangeTrigger?.Dispose();
            _crossingDepthPercentageChangeTrigger = null;
        }

        /// <summary>
        /// Null while unbound; otherwise the current group of the currently selected device.
        /// </summary>
        private IInternalGroup GetCurrentGroup()
        {
            return _scanConfiguration?.Devices.InternalSelector.InternalCurrentDevice.InternalGroups.GetCurrentGroup();
        }

        // This methods is used to perform a complete update. It should not be used in key code path.
        private void UpdateAllProbesGeometry()
        {
            if (_scanConfiguration == null)
            {
                return;
            }

            // Each distinct probe assembly is updated once against the current business specimen.
            var probes = GetProbes();
            var specimen = _scanConfiguration.Specimen.BusinessSpecimen.Value;
            foreach (var probe in probes)
            {
                probe.UpdateBusinessGeometry(specimen);
            }
        }

        // This methods is used to perform a complete update. It should not be used in key code path.
        private void UpdateAllGroupsGeometry()
        {
            if (_scanConfiguration == null)
            {
                return;
            }

            // Groups without a phased-array or conventional business group are skipped.
            var groups = _scanConfiguration.Groups.GetAsInternalGroupCollection();
            foreach (var group in groups)
            {
                group?.BusinessPhasedArrayConventionalGroup?.UpdateBeamsGeometry();
            }
        }

        // This methods is used to perform a complete update. It should not be used in key code path.
        private IEnumerable<IInternalProbeAssembly> GetProbes()
        {
            var probeList = new List<IInternalProbeAssembly>();
            if (_scanConfiguration?.Groups != null)
            {
                var groups = _scanConfiguration.Groups.GetAsInternalGroupCollection();
                foreach (var group in groups)
                {
                    var probeAssembly = group.InternalProbeAssembly;
                    // The check compares references, so an assembly shared by several groups
                    // appears once; for example, three groups on two assemblies yield two entries.
                    if (probeAssembly != null && !probeList.Exists(x => x == probeAssembly))
                    {
                        probeList.Add(probeAssembly);
                    }
                }
            }

            return probeList;
        }

        private IReferenceBeam GetCurrentReferenceBeam(IGroup currentGroup = null)
        {
            // With no argument the current group is used; the match is by reference, and with no
            // matching visualization the result is null.
            currentGroup ??= GetCurrentGroup();
            var formationVisualization = _formationVisualizations.InternalItems
                .FirstOrDefault(fv => currentGroup == fv.Group);
            return formationVisualization?.PhasedArrayConventionalVisualization.InternalReferenceBeam;
        }
    }
}
