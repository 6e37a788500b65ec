/*
 * Gives the rest of the model one device object that ties the instrument's groups, ultrasound
 * technologies, probe assemblies, alarms, digital inputs, cursors and zoom to the business core.
 * The constructor builds a shared group collection and group selector first, then hands them to
 * the patch axes, zoom provider, groups, alarms and positions. Readings, display settings, the
 * acquisition controller and the state machine arrive later through setter methods, and several
 * methods need them to be set. State transition callbacks detach and reattach handlers for
 * business events and activate or deactivate the shown layout. A change of current group
 * re-subscribes the gain and context handlers and updates readings and inspection axes inside an
 * acquisition pause scope.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using JetBrains.Annotations;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.Model.Alarm;
using Minoza.Model.Data;
using Minoza.Model.DigitalInput;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Indication;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.Position.Boundary;
using Minoza.Model.Probe;
using Minoza.Model.Reading;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using Minoza.Model.Specimen;
using Minoza.Model.StateMachine;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Minoza.Model.Validation;
using Minoza.Model.Version;
using AxisType = Minoza.Model.Data.AxisType;
using CursorMovingMode = Minoza.Model.Setup.Enums.CursorMovingMode;
using DataSourceType = Minoza.Model.Data.DataSourceType;
using DeviceSetup = Minoza.Model.Setup.DeviceSetup;
using DigitalInputCommand = Minoza.Model.DigitalInput.DigitalInputCommand;
using GroupInformation = Minoza.BusinessCore.GroupInformation;
using IContextCollection = Minoza.Model.UltrasoundTechnology.IContextCollection;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using ReadingType = Minoza.Model.Reading.ReadingType;

namespace Minoza.Model
{
    /// <summary>
    /// Device model providing inspection settings management
    /// </summary>
    public sealed class Device : IInternalDevice, IGpuDestinationAccessor
    {
        /// <summary>
        /// Taken from the business state machine in the constructor; it supplies the data pipeline,
        /// data area, specimen, encoding and sequence helpers used below.
        /// </summary>
        private readonly IBusinessCore _businessCore;
        private readonly GroupCollection _groupCollection;
        private readonly PatchAxisContainer _patchAxisContainer;
        private readonly IInternalInspection _inspection;
        /// <summary>
        /// Not readonly because it is created on demand by CreateGroupProbeAssemblySynchronizer or
        /// on entering calibration, and disposed on leaving calibration, on request or in Dispose;
        /// it stays null until first created, hence the null-conditional disposals.
        /// </summary>
        private GroupProbeAssemblySynchronizer _groupProbeAssemblySynchronizer;
        private readonly IBusinessStateMachine _businessStateMachine;
        /// <summary>
        /// Amplitude settings of the current group whose TotalGain carries the
        /// OnGainPropertyChanged handler; UpdateAmplitudeSettingsProperties moves the handler when
        /// the current group changes.
        /// </summary>
        private IAmplitudeSettings _amplitudeSettings;
        /// <summary>
        /// Combined probe assemblies of the multi-element, single-element and conventional
        /// connectors, used as the available items of the probe assembly selector and rebuilt
        /// whenever any of those collections changes.
        /// </summary>
        private readonly LocalObservableList<IProbeAssembly> _probeAssemblySelectorProbes;
        private readonly NullCoercedChoicePropertyDecorator<IProbeAssembly> _probeAssemblySelector;
        private readonly IInternalSpecimen _specimen;
        private readonly AlarmSelection _alarmSelection;
        /// <summary>
        /// Created in SetStateMachine, so it is null before a state machine has been supplied.
        /// </summary>
        private ReadingUpdater _readingUpdater;
        private readonly CurrentSelections _currentSelections;
        /// <summary>
        /// The context selector that currently has OnCurrentContextChange subscribed; null when the
        /// current group has no context collection.
        /// </summary>
        private IContextSelector _currentContextSelector;
        private readonly IZoomAndPanLinkerCollection _zoomAndPanLinkerCollection;
        private readonly GroupsZoomPanLinkerCollectionSynchronizer _groupsZoomLinkerSynchronizer;
        private readonly ZoomAvailabilityUpdater _zoomAvailabilityUpdater;
        private readonly PositionCollection _positionCollection;
        private readonly IInternalPlaybackCommandManager _playbackCommandManager;
        private readonly ModelEvents _events;
        private readonly HardwareInformationSettings _hardwareInformationSettings;
        /// <summary>
        /// Sizing type of every group keyed by group ID, captured on entering calibration and
        /// compared against the current values when calibration ends.
        /// </summary>
        private Dictionary<uint, SizingType> _initialGroupSizingTypes;
        private readonly BusinessCore.IDevice _businessDevice;
        /// <summary>
        /// Zoom command over the device's zoom/pan provider, shared with percentage mode, layouts,
        /// the zoom availability updater and the calibration model.
        /// </summary>
        private readonly ZoomCommand _noPlaybackZoomCommand;
        private readonly UltrasoundControllerBoundScanConfigurationFactory _scanConfigurationFactory;
        private readonly PositionAccessorBuilder _positionAccessorBuilder;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly IPalettes _palettes;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        private readonly CursorPositions _cursorPositions;
        private readonly PhasedArrayTechnology _phasedArrayTechnology;
        /// <summary>
        /// Assigned after construction by SetReadingsSettings; ConfigureGlobalPipelineThings and
        /// the DGS readings update dereference it without a null check.
        /// </summary>
        private ReadingsSettings _readingsSettings;
        /// <summary>
        /// Assigned after construction by SetDisplaySettings; the setup/acquisition transition
        /// callbacks use it directly.
        /// </summary>
        private DisplaySettings _displaySettings;
        /// <summary>
        /// Assigned by SetAcquisitionController; may be null, in which case current-group updates
        /// skip the controller and use an empty pause scope.
        /// </summary>
        private AcquisitionController _acquisitionController;
        private readonly CoordinateSystemUpdater _coordinateSystemUpdater;

        /// <summary>
        /// Scan axis of the patch axes; ApplySetup resets its zoom after a setup has been applied.
        /// </summary>
        internal IModelAxis ScanModelAxis => _patchAxisContainer.Scan;

        public ICurrentSelections CurrentSelections => _currentSelections;

        CursorPositions IInternalDevice.InternalCursorPositions => _cursorPositions;

        ICursorPositions IDevice.CursorPositions => _cursorPositions;
        public IHardwareInformationSettings HardwareInformationSettings => _hardwareInformationSettings;
        public IGroups Groups => InternalGroups;

        public IChoiceProperty<IProbeAssembly> ProbeAssemblySelector => _probeAssemblySelector;

        public IConventionalTechnology ConventionalTechnology => InternalConventionalTechnology;

        public IPhasedArrayTechnology PhasedArrayTechnology => _phasedArrayTechnology;

        public IAlarms Alarms => _alarmSelection;

        public IChoiceProperty<DigitalInput.IDigitalInput> DigitalInputs => DigitalInputSelection.DigitalInputs;

        PhasedArrayTechnology IInternalDevice.InternalPhasedArrayTechnology => _phasedArrayTechnology;

        internal PhasedArrayTechnology InternalPhasedArrayTechnology => _phasedArrayTechnology;

        internal ConventionalTechnology InternalConventionalTechnology { get; }

        internal Groups InternalGroups { get; }

        IInternalGroups IInternalDevice.InternalGroups => InternalGroups;

        internal DigitalInputSelection DigitalInputSelection { get; }

        /// <summary>
        /// Passes straight through to the business device's full matrix capture technology.
        /// </summary>
        public ITfmTechnology TfmTechnology => _businessDevice.FullMatrixCaptureTechnology;

        public IDebugMenuPlaybackCommand DebugMenuPlaybackCommand => _playbackCommandManager;

        public IInternalAlarmSelection AlarmSelection => _alarmSelection;

        /// <summary>
        /// Set from outside; ConfigureGlobalPipelineThings passes the value current at that moment
        /// to the groups' pipeline configuration.
        /// </summary>
        public IGpuDestination GpuDestination { get; set; }

        /// <summary>
        /// Holds the deviceName constructor argument.
        /// </summary>
        public string UserName { get; }

        public CoordinateSystemUpdater CoordinateSystemUpdater => _coordinateSystemUpdater;

        public BusinessCore.IDevice BusinessDevice => _businessDevice;

        ZoomCommand IInternalDevice.NoPlaybackZoomCommand => _noPlaybackZoomCommand;

        PatchAxisContainer IInternalDevice.PatchAxisContainer => _patchAxisContainer;

        /// <summary>
        /// Builds every owned component in dependency order: the group collection and selector come
        /// first because patch axes, zoom, groups, alarms and positions are built on them, and
        /// Groups must exist before the amplitude settings and probe selector read from it. Event
        /// registration runs last, once every source it subscribes to exists.
        /// </summary>
        internal Device(
            ProbeDataSources probeDataSources,
            IBusinessStateMachine businessStateMachine,
            IReadingSource readingSource,
            IInternalSpecimen specimen,
            IInternalInspection inspection,
            IInternalUltrasoundController ultrasoundController,
            BusinessCore.IDevice businessDevice,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            Action notifyModelSetupChanged,
            Action notifyTofdGroupAdded,
            Func<IDisposable> getChangeGroupScopeWrapper,
            IPalettes palettes,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            IInternalPlaybackCommandManager playbackCommandManager,
            ModelEvents events,
            EmptyCyclePublisher emptyCyclePublisher,
            IZoomAvailabilityRules zoomAvailabilityRules,
            string deviceName,
            IGroupsNameAccessor groupsNameAccessor,
            IProbeAssemblyNamesGenerator probeNamesGenerator)
        {
            _businessCore = businessStateMachine.BusinessCore;
            _businessStateMachine = businessStateMachine;
            _specimen = specimen;
            _inspection = inspection;
            _businessDevice = businessDevice;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _palettes = palettes;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _playbackCommandManager = playbackCommandManager;
            _events = events;
            _emptyCyclePublisher = emptyCyclePublisher;
            UserName = deviceName;

            _hardwareInformationSettings = new HardwareInformationSettings(businessDevice);

            // One property-changed notification lock is shared by the group selector and by the
            // probe assembly selector builders below.
            var notificationLock = NotificationLockProvider.Instance.PropertyChangedLock;

            _groupCollection = new GroupCollection();
            var groupSelector = new GroupSelector(_groupCollection, getChangeGroupScopeWrapper, notificationLock);
            // Patch axes and the zoom/pan provider both read from the same group collection and
            // selector, so they follow the same current group.
            _patchAxisContainer = new PatchAxisContainer(_groupCollection, groupSelector, zoomAvailabilityRules);
            var zoomPanProvider = new ZoomPanProvider(_groupCollection, _patchAxisContainer, _inspection.Type);
            _coordinateSystemUpdater = new CoordinateSystemUpdater();

            // The device passes itself to both technologies before construction finishes, so
            // fields assigned further down, such as InternalGroups, are still unset at this point.
            InternalConventionalTechnology = new ConventionalTechnology(
                probeDataSources,
                _businessDevice.ConventionalTechnology,
                _businessDevice.ContextGroups,
                _businessDevice.Mechanical,
                this,
                _specimen,
                _playbackCommandManager,
                probeNamesGenerator);

            _phasedArrayTechnology = new PhasedArrayTechnology(
                probeDataSources,
                _businessDevice.PhasedArrayTechnology,
                _businessDevice.ContextGroups,
                _businessDevice.Mechanical,
                this,
                _specimen,
                _playbackCommandManager,
                probeNamesGenerator);

            // The provider this command uses gets its zoom/pan linkers only later, at SetLinkers,
            // after the linker collection is created.
            _noPlaybackZoomCommand = new ZoomCommand(zoomPanProvider);

            // Groups get both technology models, the business full matrix capture technology and
            // the reading source's readings, along with the callbacks for setup changes and TOFD
            // group additions.
            InternalGroups = new Groups(
                _businessDevice.ContextGroups,
                _groupCollection,
                groupSelector,
                InternalConventionalTechnology,
                _phasedArrayTechnology,
                _businessDevice.FullMatrixCaptureTechnology,
                _businessCore.Specimen,
                _businessPipelineConfigurator,
                _businessDevice.CalibrationService,
                _playbackCommandManager,
                notifyModelSetupChanged,
                notifyTofdGroupAdded,
                zoomAvailabilityRules,
                _inspection,
                readingSource.Readings,
                _businessCore.SoftwareCapabilities,
                groupsNameAccessor);

            _currentSelections = new CurrentSelections();
            _scanConfigurationFactory = new UltrasoundControllerBoundScanConfigurationFactory(ultrasoundController, _patchAxisContainer);

            // Alarm selection is registered with the business context groups as their alarm-groups
            // remover right after it is created.
            _alarmSelection = new AlarmSelection(_groupCollection, _businessPipelineConfigurator.Alarms, setupChangedEventRaiser);
            _businessDevice.ContextGroups.SetAlarmGroupsRemover(_alarmSelection);

            // Digital inputs start with do-nothing actions; real actions come later through
            // UpdateDigitalInputActions.
            DigitalInputSelection = new DigitalInputSelection(
                businessDevice.Mechanical,
                CreateDefaultDigitalInputActions());

            // Axis boundaries and resolutions come from the business state machine and the merged
            // data area axis; only cursor positions use this factory.
            AxisBoundaryAndResolutionFactory axisBoundaryAndResolutionFactory =
                new AxisBoundaryAndResolutionFactory(businessStateMachine, _businessDevice.MergedDataAreaAxis);

            _positionCollection = new PositionCollection(_groupCollection);
            // This builder is bound to the local group selector; ConfigureGlobalPipelineThings
            // builds a fresh one bound to InternalGroups.GroupSelector instead.
            _positionAccessorBuilder = new PositionAccessorBuilder(_positionCollection, groupSelector);
            _cursorPositions = new CursorPositions(
                _businessCore.DataArea,
                _positionAccessorBuilder,
                InternalGroups,
                axisBoundaryAndResolutionFactory);

            // Reads the current selection's value of Groups and subscribes to its total gain, so
            // Groups must already be built and expose a current group here.
            UpdateAmplitudeSettingsProperties();

            // The out parameters alias the two readonly fields, which is how a helper method can
            // initialize them while still inside the constructor.
            InitializeProbeAssemblySelector(out _probeAssemblySelector, out _probeAssemblySelectorProbes);

            _zoomAndPanLinkerCollection = ZoomAndPanLinkerCollectionFactory.Create();
            // Linkers are created after the provider and handed to it here; the synchronizer keeps
            // one linker set in step with the group collection.
            zoomPanProvider.SetLinkers(_zoomAndPanLinkerCollection);
            _groupsZoomLinkerSynchronizer = new GroupsZoomPanLinkerCollectionSynchronizer(_groupCollection, _zoomAndPanLinkerCollection);
            _zoomAvailabilityUpdater = new ZoomAvailabilityUpdater(_groupCollection, _noPlaybackZoomCommand, zoomAvailabilityRules);

            // Subscriptions are made last so no handler can run against a partly built device.
            RegisterToEvents();
        }

        /// <summary>
        /// Disposes the owned components and removes the unit-system and tracked-context handlers;
        /// the reading updater and probe synchronizer use null-conditional calls because they may
        /// never have been created.
        /// </summary>
        public void Dispose()
        {
            InternalGroups.Dispose();
            _readingUpdater?.Dispose();
            _cursorPositions.Dispose();
            _groupProbeAssemblySynchronizer?.Dispose();
            _zoomAndPanLinkerCollection.Dispose();
            _groupsZoomLinkerSynchronizer.Dispose();
            _patchAxisContainer.Dispose();
            _phasedArrayTechnology.Dispose();
            InternalConventionalTechnology.Dispose();

            Units.Instance.CurrentUnitSystem.ChoiceValue.ValueChanged -= OnUnitSystemChanged;
            _businessCore.DataPipeline.TrackedContextChanged -= OnTrackedContextChanged;
        }

        /// <summary>
        /// Wires every external notification the device reacts to: current group changes, business
        /// parameter and TFM delay reports, the tracked context, changes in any of the three probe
        /// assembly collections, the current context selector and the unit system.
        /// </summary>
        private void RegisterToEvents()
        {
            Groups.CurrentSelection.PropertyChanged += OnGroupPropertiesChanged;
            _businessDevice.ParameterAdjusted += OnBusinessParameterAdjusted;
            _businessDevice.InvalidTfmDelays += OnBusinessInvalidTfmDelays;
            _businessCore.DataPipeline.TrackedContextChanged += OnTrackedContextChanged;
            // The three connector collections share one handler that rebuilds the whole selector
            // list, so the order of these subscriptions does not matter.
            InternalConventionalTechnology.Connector.ProbeAssemblies.CollectionChanged += OnProbeAssembliesCollectionChanged;
            _phasedArrayTechnology.SingleElementConnector.ProbeAssemblies.CollectionChanged += OnProbeAssembliesCollectionChanged;
            _phasedArrayTechnology.MultiElementConnector.ProbeAssemblies.CollectionChanged += OnProbeAssembliesCollectionChanged;
            SubscribeContextSelector();
            Units.Instance.CurrentUnitSystem.ChoiceValue.ValueChanged += OnUnitSystemChanged;
        }

        /// <summary>
        /// Hands the playback command manager the cursor positions of the current group: the Index
        /// data accessor's position together with the inspection scan and index positions, then the
        /// Scan and Index accessor pairs, and finally the current group itself.
        /// </summary>
        public void InitializePlaybackCommandManager()
        {
            IPositionAccessor rasterAccessor = _cursorPositions.GetDataAccessorForCurrentGroup(AxisType.Index);
            IPositionPairWithDelta rasterAccessorPair = _cursorPositions.GetAccessorPairForCurrentGroup(AxisType.Scan);
            IPositionPairWithDelta ascanAccessorPair = _cursorPositions.GetAccessorPairForCurrentGroup(AxisType.Index);
            _playbackCommandManager.InitializeDataCursors(_inspection.ScanPosition, _inspection.IndexPosition, rasterAccessor.Position);
            _playbackCommandManager.InitializeScanIndexPositionAccessor(rasterAccessorPair, ascanAccessorPair);
            _playbackCommandManager.SetCurrentGroup(InternalGroups.GetCurrentGroup());
        }

        /// <summary>
        /// The lambda defers the pause/resume scope lookup to when percentage mode needs it; with a
        /// null controller it yields null instead of a scope.
        /// </summary>
        PercentageMode IInternalDevice.CreatePercentageMode(AcquisitionController acquisitionController)
        {
            return new PercentageMode(
                InternalGroups,
                () => acquisitionController?.GetPauseResumeScopeWrapper(),
                _noPlaybackZoomCommand,
                _businessCore.DataPipeline);
        }

        public void UpdateDigitalInputActions(Dictionary<DigitalInputCommand, Action> actions)
        {
            DigitalInputSelection.UpdateDigitalInputActions(actions);
        }

        /// <summary>
        /// Gives each of the three commands an entry that does nothing, so lookups find every
        /// command before real actions are supplied.
        /// </summary>
        private static Dictionary<DigitalInputCommand, Action> CreateDefaultDigitalInputActions()
        {
            return new Dictionary<DigitalInputCommand, Action>
            {
                { DigitalInputCommand.ToggleAcquisitionAnalysisState, () => { } },
                { DigitalInputCommand.ClearData, () => { } },
                { DigitalInputCommand.SaveData, () => { } },
            };
        }

        /// <summary>
        /// When the specimen configuration changes and no group exists, one multi-element probe
        /// assembly is added; with one or more groups nothing happens.
        /// </summary>
        public void OnSpecimenConfigurationChanged()
        {
            if (!Groups.Any())
            {
                PhasedArrayTechnology.MultiElementConnector.AddProbeAssembly();
            }
        }

        /// <summary>
        /// Builds one layout from LayoutDispositionDatabase.CreateA and wraps it in a selector
        /// holding just that layout; both receive ConfigureGlobalPipelineThings as the callback
        /// that configures readings and pipeline for the current group.
        /// </summary>
        LayoutSelector IInternalDevice.CreateLayoutSelector()
        {
            IInternalLayout layout = LayoutSelector.CreateLayoutFromDisposition(
                LayoutDispositionDatabase.CreateA(),
                _scanConfigurationFactory,
                _patchAxisContainer,
                _businessPipelineConfigurator,
                ConfigureGlobalPipelineThings,
                _playbackCommandManager,
                _noPlaybackZoomCommand,
                () => false,
                this,
                _businessCore.ApplicationSequencesHelper);

            return new LayoutSelector(
                new List<IInternalLayout> { layout },
                _scanConfigurationFactory,
                _patchAxisContainer,
                _businessPipelineConfigurator,
                InternalGroups,
                _playbackCommandManager,
                _noPlaybackZoomCommand,
                () => false,
                this,
                ConfigureGlobalPipelineThings);
        }

        /// <summary>
        /// Builds the readings settings from device-owned collaborators plus the caller's reading
        /// source, percentage mode and the display settings' echo quantity; the result is handed
        /// back later through SetReadingsSettings.
        /// </summary>
        ReadingsSettings IInternalDevice.CreateReadingsSettings(
            IReadingSource readingSource,
            bool isExecutingTests,
            IDisplaySettings displaySettings,
            IValueProperty<double> percentageMode,
            IInternalAcquisitionController acquisitionController)
        {
            return new ReadingsSettings(
                readingSource,
                acquisitionController,
                InternalGroups,
                _specimen,
                percentageMode,
                _businessPipelineConfigurator,
                displaySettings.EchoQuantity,
                _positionAccessorBuilder,
                _cursorPositions,
                _playbackCommandManager,
                isExecutingTests);
        }

        /// <summary>
        /// Must run before any current-group change or layout configuration, since those paths use
        /// _readingsSettings.
        /// </summary>
        void IInternalDevice.SetReadingsSettings(ReadingsSettings readingsSettings)
        {
            _readingsSettings = readingsSettings;
        }

        void IInternalDevice.SetDisplaySettings(DisplaySettings displaySettings)
        {
            // The handler below reads the field when the event fires, so it acts on the display
            // settings current at that time; the null-conditional skips the call when no layout is
            // selected.
            _displaySettings = displaySettings;
            // The shown layout lets go of a group, and stops its pipeline, before the group's
            // business group is swapped; the formation change then shows the new group's layout.
            InternalGroups.BusinessGroupChanging += () => _displaySettings.Layout.Selected.Value?.Deactivate();
        }

        /// <summary>
        /// Besides storing the controller for pause scopes and current-group notifications, the
        /// groups use it as their C-scan data accessor.
        /// </summary>
        public void SetAcquisitionController(AcquisitionController acquisitionController)
        {
            _acquisitionController = acquisitionController;
            InternalGroups.SetCScanDataAccessor(acquisitionController);
        }

        /// <summary>
        /// The indication factory is given the currently active readings at creation time.
        /// </summary>
        IndicationTable IInternalDevice.CreateIndicationTable(IReadingSource readingSource, ReadingsSettings readingsSettings)
        {
            return new IndicationTable(new IndicationFactory(InternalGroups, readingsSettings.GetActiveReadings(), readingSource));
        }

        /// <summary>
        /// Gathers the device's groups, cursors, positions, zoom command and business encoding into
        /// a calibration model; the test flag is set on the instance after construction.
        /// </summary>
        CalibrationModel IInternalDevice.CreateCalibrationModel(
            ISetupApplier setupApplier,
            ReadingsSettings readingsSettings,
            bool isExecutingTests,
            IDisplaySettings displaySettings,
            Minoza.Model.Inspection.Encoder.Preset.IEncoderPresets encoderPresets)
        {
            return new CalibrationModel(
                InternalGroups,
                readingsSettings.ReadingsSource,
                displaySettings,
                AlarmSelection,
                _palettes,
                _emptyCyclePublisher,
                _businessStateMachine.BusinessCore.Encoding,
                _patchAxisContainer,
                _cursorPositions,
                _positionCollection,
                _businessCore,
                encoderPresets,
                _playbackCommandManager,
                _inspection,
                _specimen,
                _noPlaybackZoomCommand,
                setupApplier)
            {
                IsExecutingTests = isExecutingTests
            };
        }

        /// <summary>
        /// Null throws ArgumentNullException. Analysis and Acquisition switch the inspection into
        /// the matching mode; any other state leaves it as is. The groups, a new reading updater
        /// and the playback command manager then all receive the same state machine.
        /// </summary>
        public void SetStateMachine(IInternalStateMachine stateMachine)
        {
            if (stateMachine == null) { throw new ArgumentNullException(nameof(stateMachine)); }

            if (stateMachine.CurrentState == State.Analysis)
            {
                _inspection.SetToAnalysisState();
            }
            else if (stateMachine.CurrentState == State.Acquisition)
            {
                _inspection.SetToAcquisitionState();
            }

            InternalGroups.SetStateMachine(stateMachine);
            _readingUpdater = new ReadingUpdater(stateMachine, _specimen, _playbackCommandManager);
            _playbackCommandManager.Initialize(stateMachine, _businessPipelineConfigurator, _inspection);
        }

        /// <summary>
        /// The calibration callbacks capture the ultrasound controller and read its internal
        /// acquisition controller only when they are invoked, not when the transiter is built.
        /// </summary>
        StateTransiter IInternalDevice.CreateStateTransiter(IReadOnlyStateMachine stateMachine, IInternalUltrasoundController ultrasoundController)
        {
            return new StateTransiter(
                stateMachine.CurrentState,
                _businessStateMachine,
                ultrasoundController,
                PreAcquisitionToSetup,
                PreSetupToAcquisition,
                () => PreAcquisitionToCalibration(ultrasoundController.InternalAcquisitionController),
                () => PostCalibrationToAcquisition(ultrasoundController.InternalAcquisitionController),
                PostSetupToAcquisition,
                _playbackCommandManager,
                _zoomAvailabilityUpdater,
                _businessCore.ApplicationSequencesHelper,
                new CurrentDateTimeProvider());
        }

        /// <summary>
        /// Patch axes are updated before groups react, and alarms get the new state last.
        /// </summary>
        public void OnStateChanged(State state)
        {
            _patchAxisContainer.Update();
            InternalGroups.OnStateChanged();
            _alarmSelection.OnStateChanged(state);
        }

        /// <summary>
        /// Invoked by the layouts. Readings are always pointed at the current internal group first;
        /// the playback, TFM zone and scan/index zone updaters and the GPU pipeline are configured
        /// only when the current selection's ID is found in the group collection, otherwise the
        /// method returns after the readings step.
        /// </summary>
        private void ConfigureGlobalPipelineThings()
        {
            IInternalGroup modelGroup = InternalGroups.GetCurrentGroup();

            _readingsSettings.SetCurrentGroup(modelGroup);
            _readingsSettings.BoxGateZoneUpdater.SetCurrentGroup(modelGroup);
            _readingsSettings.ConfigureReadings();

            if (!_groupCollection.TryGetById(Groups.CurrentSelection.Value.ID, out Group businessGroup))
            {
                return;
            }

            // A new builder per call, bound to the groups' selector, is passed to both zone
            // updaters.
            PositionAccessorBuilder positionAccessorBuilder = new PositionAccessorBuilder(_positionCollection, InternalGroups.GroupSelector);
            _playbackCommandManager.SetCurrentGroup(businessGroup);
            _readingsSettings.TfmZoneCursorUpdater.SetCurrentGroup(businessGroup, positionAccessorBuilder);
            _readingsSettings.ScanIndexZoneUpdater.SetCurrentGroup(businessGroup, positionAccessorBuilder);
            InternalGroups.ConfigurePipeline(GpuDestination);
        }

        /// <summary>
        /// The selection handler is removed while the current group is updated by hand so that the
        /// update runs once, and added back afterwards. Removing a handler that is not subscribed
        /// is a no-op in C#, so the remove-then-add pairs leave exactly one subscription of each
        /// business handler whatever the prior state.
        /// </summary>
        private void PreSetupToAcquisition()
        {
            InternalGroups.CurrentSelection.PropertyChanged -= OnGroupPropertiesChanged;

            UpdateCurrentGroup();
            _displaySettings.AttachToBusiness();
            _businessDevice.ParameterAdjusted -= OnBusinessParameterAdjusted;
            _businessDevice.InvalidTfmDelays -= OnBusinessInvalidTfmDelays;
            _businessDevice.ParameterAdjusted += OnBusinessParameterAdjusted;
            _businessDevice.InvalidTfmDelays += OnBusinessInvalidTfmDelays;
            InternalGroups.CurrentSelection.PropertyChanged += OnGroupPropertiesChanged;

            // From here on, selecting a layout activates it.
            _displaySettings.LayoutSettings.Layout.ActivateOnSelection = true;
        }

        /// <summary>
        /// Reverses the acquisition wiring: display detaches, business parameter and TFM
        /// notifications stop being forwarded, the selected layout is deactivated (a layout must be
        /// selected) and later layout selections no longer activate.
        /// </summary>
        private void PreAcquisitionToSetup()
        {
            _displaySettings.DetachFromBusiness();
            _businessDevice.ParameterAdjusted -= OnBusinessParameterAdjusted;
            _businessDevice.InvalidTfmDelays -= OnBusinessInvalidTfmDelays;
            _displaySettings.Layout.Selected.Value.Deactivate();
            _displaySettings.LayoutSettings.Layout.ActivateOnSelection = false;
        }

        /// <summary>
        /// Replaces the field with a synchronizer tying the group selection to the probe assembly
        /// selector; DisposeGroupProbeAssemblySynchronizer releases it.
        /// </summary>
        public void CreateGroupProbeAssemblySynchronizer()
        {
            _groupProbeAssemblySynchronizer = new GroupProbeAssemblySynchronizer(Groups.CurrentSelection, _probeAssemblySelector);
        }

        public void DisposeGroupProbeAssemblySynchronizer()
        {
            _groupProbeAssemblySynchronizer?.Dispose();
        }

        /// <summary>
        /// Refuses to leave setup with zero groups, then forces a current-group change, activates
        /// the selected layout and finally configures TOFD groups.
        /// </summary>
        private void PostSetupToAcquisition()
        {
            if (InternalGroups.Count == 0)
            {
                throw new InvalidOperationException("Can't exit setup state with no group.");
            }

            // Because the tofd group can be turned into conventional group when there's no second beam,
            // we must activate tofd group after conventional group has been configured.
            InternalGroups.ForceCurrentGroupChange();
            _displaySettings.Layout.Selected.Value.Activate(true, false, true);

            ConfigureTofdGroups();
        }

        /// <summary>
        /// Entering calibration switches the acquisition to the calibration rate, links the group
        /// selection with the probe selector and records every group's sizing type.
        /// </summary>
        private void PreAcquisitionToCalibration(IInternalAcquisitionController acquisitionController)
        {
            acquisitionController.SetCalibrationRate();
            _groupProbeAssemblySynchronizer = new GroupProbeAssemblySynchronizer(Groups.CurrentSelection, _probeAssemblySelector);
            BackupSizingAttributes();
        }

        /// <summary>
        /// Leaving calibration restores the acquisition rate, releases the synchronizer and applies
        /// DGS readings to groups whose sizing changed to DGS meanwhile.
        /// </summary>
        private void PostCalibrationToAcquisition(IInternalAcquisitionController acquisitionController)
        {
            acquisitionController.RestoreAcquisitionRate();
            _groupProbeAssemblySynchronizer?.Dispose();
            TryUpdateReadingsFromDgsSizingType();
        }

        private void BackupSizingAttributes()
        {
            // Keys are group IDs, so two groups with the same ID would make ToDictionary throw.
            _initialGroupSizingTypes = Groups.CurrentSelection.AvailableValues.ToDictionary(g => g.ID, g => g.Sizing.SizingType.Value);
        }

        /// <summary>
        /// Does nothing until a sizing snapshot exists. Every group present now must be in the
        /// snapshot, since the dictionary indexer throws for an unknown ID.
        /// </summary>
        private void TryUpdateReadingsFromDgsSizingType()
        {
            if (_initialGroupSizingTypes == null) { return; }

            // Two selection rows of five DGS reading types each.
            var readingForDGS = new List<List<ReadingType>>{
                new List<ReadingType>{ ReadingType.PercentSignalIntersectionDgs, ReadingType.SignalIntersectionFromDgsDb, ReadingType.DbIntersectionDgs, ReadingType.CurveValueDgs, ReadingType.SizingDgs},
                new List<ReadingType>{ ReadingType.PeakSignalAmpIntersectionDgs, ReadingType.AmpIntersectionFromDgsPercent, ReadingType.AmpIntersectionFromDgsDb, ReadingType.AmpIntersectionFromDgsModified, ReadingType.AmpIntersectionFromDgsDbNotModified},
            };

            foreach (IGroup modelGroup in Groups.CurrentSelection.AvailableValues)
            {
                // Example: a group recorded as a non-DGS type that is now DistanceGainSizing gets
                // the DGS readings; a group that was already DGS, or changed to anything else, is
                // left untouched.
                if (_initialGroupSizingTypes[modelGroup.ID] != modelGroup.Sizing.SizingType.Value && modelGroup.Sizing.SizingType.Value == SizingType.DistanceGainSizing)
                {
                    // The current group goes through the readings setter so the shown readings
                    // update; other groups have the selection stored on their own readings at
                    // index 0.
                    if (modelGroup == Groups.CurrentSelection.Value)
                    {
                        _readingsSettings.ReadingsSetter.SetCurrentReadings(readingForDGS);
                    }
                    else
                    {
                        modelGroup.Readings.SetReadingSelection(readingForDGS, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Only groups whose formation is Conventional and whose technique is TOFD are configured;
        /// each gets a new configuration that sets the group up before its cursors.
        /// </summary>
        public void ConfigureTofdGroups()
        {
            foreach (IGroup modelGroup in InternalGroups)
            {
                if (modelGroup.FormationSettings.Type.Value != FormationType.Conventional) { continue; }
                if (modelGroup.FormationSettings.Conventional.Value.InspectionTechnique.Value != InspectionTechnique.Tofd) { continue; }

                TofdGroupConfiguration configuration = new TofdGroupConfiguration(
                    modelGroup,
                    _specimen,
                    _cursorPositions);
                configuration.Configure();
                configuration.ConfigureCursors();
            }
        }

        /// <summary>
        /// Attaches both technologies, groups and cursors, and keeps a single tracked-context
        /// subscription via remove-then-add. Parameter and TFM delay notifications are
        /// re-subscribed only outside Setup, matching PreAcquisitionToSetup, which stops them while
        /// in setup.
        /// </summary>
        public void AttachToBusiness(State state)
        {
            InternalConventionalTechnology.AttachToBusiness();
            _phasedArrayTechnology.AttachToBusiness();
            InternalGroups.AttachToBusiness();
            _cursorPositions.AttachToBusiness();

            _businessCore.DataPipeline.TrackedContextChanged -= OnTrackedContextChanged;
            _businessCore.DataPipeline.TrackedContextChanged += OnTrackedContextChanged;

            _businessDevice.FullMatrixCaptureTechnology.HandleInvalidTfmDelays();

            if (state != State.Setup)
            {
                _businessDevice.ParameterAdjusted -= OnBusinessParameterAdjusted;
                _businessDevice.InvalidTfmDelays -= OnBusinessInvalidTfmDelays;
                _businessDevice.ParameterAdjusted += OnBusinessParameterAdjusted;
                _businessDevice.InvalidTfmDelays += OnBusinessInvalidTfmDelays;
            }
        }

        /// <summary>
        /// Mirrors AttachToBusiness: children detach, then every business and pipeline handler is
        /// removed whatever the current state.
        /// </summary>
        public void DetachFromBusiness()
        {
            InternalConventionalTechnology.DetachFromBusiness();
            _phasedArrayTechnology.DetachFromBusiness();
            InternalGroups.DetachFromBusiness();
            _cursorPositions.DetachFromBusiness();

            _businessDevice.ParameterAdjusted -= OnBusinessParameterAdjusted;
            _businessDevice.InvalidTfmDelays -= OnBusinessInvalidTfmDelays;

            _businessCore.DataPipeline.TrackedContextChanged -= OnTrackedContextChanged;
        }

        /// <summary>
        /// Builds an inner choice value whose available items are the shared probe list, wraps it
        /// in a choice property and then in a null-coercing decorator; the initial value is the
        /// first probe assembly, or null when the list is empty.
        /// </summary>
        private void InitializeProbeAssemblySelector(
            out NullCoercedChoicePropertyDecorator<IProbeAssembly> probeAssemblySelector,
            out LocalObservableList<IProbeAssembly> probeAssemblySelectorProbes)
        {
            probeAssemblySelectorProbes = new LocalObservableList<IProbeAssembly>(NotificationLockProvider.Instance.PropertyChangedLock);
            // Reading the field right after assigning the out parameter works because the
            // parameter refers to that same field.
            UpdateProbeAssemblyList(_probeAssemblySelectorProbes);

            IProbeAssembly firstProbeAssembly = _probeAssemblySelectorProbes.Count == 0 ? null : _probeAssemblySelectorProbes[0];

            var internalProbeAssemblySelector = new ChoiceValueBuilder<IProbeAssembly>(nameof(InitializeProbeAssemblySelector))
            {
                NotificationLock = NotificationLockProvider.Instance.PropertyChangedLock
            }.SetValue(firstProbeAssembly).SetAvailableItemsExternal(_probeAssemblySelectorProbes).SetReadOnly(false).BuildResult();

            var externalProbeAssemblySelector = new ChoicePropertyBuilder<IProbeAssembly>(nameof(InitializeProbeAssemblySelector))
            {
                NotificationLock = NotificationLockProvider.Instance.PropertyChangedLock
            }.SetSourceValue(internalProbeAssemblySelector)
                .SetReadOnly(false)
                .BuildResult();

            probeAssemblySelector = new NullCoercedChoicePropertyDecorator<IProbeAssembly>(externalProbeAssemblySelector);
        }

        private void UpdateProbeAssemblySelector()
        {
            UpdateProbeAssemblyList(_probeAssemblySelectorProbes);
        }

        /// <summary>
        /// Any change in any of the three connector collections rebuilds the whole list rather than
        /// applying the change item by item.
        /// </summary>
        private void OnProbeAssembliesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateProbeAssemblySelector();
        }

        /// <summary>
        /// Order is multi-element, then single-element, then conventional: with two multi-element,
        /// one single-element and one conventional assembly the list becomes ME1, ME2, SE1, C1,
        /// handed to Swap in a single call.
        /// </summary>
        private void UpdateProbeAssemblyList(IObservableList<IProbeAssembly> list)
        {
            List<IProbeAssembly> probeAssemblies = new List<IProbeAssembly>();

            foreach (IProbeAssembly probeAssembly in _phasedArrayTechnology.MultiElementConnector.ProbeAssemblies)
            {
                probeAssemblies.Add(probeAssembly);
            }

            foreach (IProbeAssembly probeAssembly in _phasedArrayTechnology.SingleElementConnector.ProbeAssemblies)
            {
                probeAssemblies.Add(probeAssembly);
            }

            foreach (IProbeAssembly probeAssembly in InternalConventionalTechnology.Connector.ProbeAssemblies)
            {
                probeAssemblies.Add(probeAssembly);
            }

            list.Swap(probeAssemblies);
        }

        /// <summary>
        /// Collects each component's setup into one DeviceSetup; nothing is applied or changed
        /// here.
        /// </summary>
        public DeviceSetup ExtractSetup()
        {
            return new DeviceSetup
            {
                GroupSetups = InternalGroups.ExtractSetup(),
                Alarms = AlarmSelection.ExtractSetup(),
                DigitalInputs = DigitalInputSelection.ExtractSetup(),
                ConventionalTechnologySetup = InternalConventionalTechnology.ExtractSetup(),
                PhasedArrayTechnologySetup = _phasedArrayTechnology.ExtractSetup(),
                HardwareInformation = _hardwareInformationSettings.ExtractSetup()
            };
        }

        /// <summary>
        /// Cursor moving mode is applied before the group setups, and phased array technology is
        /// applied before conventional; the scan axis zoom is reset once everything else has been
        /// applied.
        /// </summary>
        public void ApplySetup(DeviceSetup setup, CursorMovingMode cursorMovingMode)
        {
            _cursorPositions.ApplySetup(cursorMovingMode);

            InternalGroups.ApplySetup(setup.GroupSetups);
            AlarmSelection.ApplySetup(setup.Alarms);
            DigitalInputSelection.ApplySetup(setup.DigitalInputs);
            _phasedArrayTechnology.ApplySetup(setup.PhasedArrayTechnologySetup);
            InternalConventionalTechnology.ApplySetup(setup.ConventionalTechnologySetup);
            _hardwareInformationSettings.ApplySetup(setup.HardwareInformation);

            ScanModelAxis.Zoom.Reset();
        }

        /// <summary>
        /// A null default setup is ignored. Otherwise the first business device setup goes to the
        /// business device, with the first receiver map entry or null, and then the first model
        /// device setup and the cursor moving mode are applied to this model.
        /// </summary>
        public void InitializeDeviceSetupToDefault(Minoza.Model.Tool.Setup defaultSetup)
        {
            if (defaultSetup == null) { return; }

            BusinessDevice.ApplySetup(defaultSetup.Business.DeviceSetups[0], _inspection.Type.Value, UltrasoundController.GetHasReceiverMaps(defaultSetup.Model.DeviceSetups)?[0]);
            ApplySetup(defaultSetup.Model.DeviceSetups[0], defaultSetup.Model.Cursors.MovingMode);
        }

        public bool AreGroupAttachedToProbe(IProbeAssembly probeAssembly)
        {
            return _groupCollection.AreGroupAttachedToProbeAssembly(probeAssembly);
        }

        public void RemoveAttachedGroups(IProbeAssembly probeAssembly)
        {
            InternalGroups.RemoveAllGroupsUsingProbeAssembly(probeAssembly);
        }

        /// <summary>
        /// Only acts when the current group is found in the collection and its data source is not
        /// Normal; it then reconfigures the data source for the business state machine's current
        /// state.
        /// </summary>
        public void UpdateTrackingMode()
        {
            if (!_groupCollection.TryGetById(Groups.CurrentSelection.Value.ID, out Group group))
            {
                return;
            }

            if (group.DataSource.Value == DataSourceType.Normal)
            {
                return;
            }

            group.ConfigureDataSource(_businessStateMachine.CurrentState, true);
        }

        /// <summary>
        /// Forwards business adjustment reports unchanged to the model events.
        /// </summary>
        private void OnBusinessParameterAdjusted(IEnumerable<AdjustmentType> adjustment)
        {
            _events.NotifyBusinessParameterAdjusted(adjustment);
        }

        /// <summary>
        /// Forwards the business report of groups with invalid TFM delays unchanged to the model
        /// events.
        /// </summary>
        private void OnBusinessInvalidTfmDelays(IEnumerable<GroupInformation> groupInformation)
        {
            _events.NotifyInvalidTfmDelays(groupInformation);
        }

        /// <summary>
        /// Only a change of the gain's Value matters; it clears the envelope of the single-context
        /// A-scan configurator stored under 60u for the current group, and does nothing when no
        /// such configurator exists.
        /// </summary>
        private void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IReadOnlyValueProperty<object>.Value))
            {
                return;
            }

            IConfiguratorSelector<Minoza.Model.Layout.Configuration.Configurators.ISingleContextAScanConfigurator> configuratorSelector =
                _businessPipelineConfigurator.SingleContextAScan;
            uint groupId = Groups.CurrentSelection.Value.ID;

            if (!configuratorSelector.ContainsKey(60u, groupId))
            {
                return;
            }

            configuratorSelector[60u, groupId].ClearEnvelope();
        }

        /// <summary>
        /// Reacts only to a change of the selection's Value, not to other properties of the current
        /// selection.
        /// </summary>
        private void OnGroupPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IReadOnlyValueProperty<object>.Value))
            {
                return;
            }

            UpdateCurrentGroup();
        }

        /// <summary>
        /// Waits for any soft process, then drops the old context subscription. With no current
        /// group it returns and leaves the context handler unsubscribed until the next change;
        /// otherwise gain, acquisition, readings and inspection axes are updated inside one pause
        /// scope before the new group's context selector is subscribed.
        /// </summary>
        private void UpdateCurrentGroup()
        {
            InterruptibleProcess.WaitUntilSoftProcessIsFinished();
            UnsubscribeContextSelector();
            IInternalGroup currentGroup = InternalGroups.GetCurrentGroup();
            if (currentGroup == null)
            {
                return;
            }

            using (GetStopStartAcquisitionScope())
            {
                UpdateAmplitudeSettingsProperties();
                _acquisitionController?.OnCurrentGroupChanged(currentGroup.ID);
                _readingsSettings?.SetCurrentGroup(currentGroup);
                _inspection.UpdateRasterIndexAxis();
                _inspection.UpdateIncrementsNumericProperties();
            }
            SubscribeContextSelector();
        }

        /// <summary>
        /// Returns a do-nothing disposable before an acquisition controller is set, so the using
        /// block in UpdateCurrentGroup works either way.
        /// </summary>
        [NotNull]
        private IDisposable GetStopStartAcquisitionScope()
        {
            if (_acquisitionController == null)
            {
                return NullDisposable.Instance;
            }
            return _acquisitionController.GetPauseAcquisitionScope();
        }

        /// <summary>
        /// Leaves the field in place; SubscribeContextSelector overwrites it.
        /// </summary>
        private void UnsubscribeContextSelector()
        {
            if (_currentContextSelector != null)
            {
                _currentContextSelector.Contexts.PropertyChanged -= OnCurrentContextChange;
            }
        }

        /// <summary>
        /// Reads the current selection's value directly, so a current group must exist; a group
        /// without a context collection clears the field.
        /// </summary>
        private void SubscribeContextSelector()
        {
            IContextCollection currentContext = InternalGroups.CurrentSelection.Value.FormationSettings.Contexts.Value;
            if (currentContext != null)
            {
                _currentContextSelector = currentContext.ContextSelector;
                _currentContextSelector.Contexts.PropertyChanged += OnCurrentContextChange;
            }
            else
            {
                _currentContextSelector = null;
            }
        }

        /// <summary>
        /// Pushes the new unit system to every group and then to the specimen.
        /// </summary>
        private void OnUnitSystemChanged(object sender, EventArgs e)
        {
            foreach (IInternalGroup modelGroup in InternalGroups.GetAsInternalGroupCollection())
            {
                modelGroup.OnUnitSystemChanged(Units.Instance.CurrentUnitSystem.Value);
            }

            _specimen.OnUnitSystemChanged(Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// The pipeline's tracked context ID becomes the current group's selected context ID; with
        /// no current contexts the report is ignored.
        /// </summary>
        private void OnTrackedContextChanged(uint trackedContextId)
        {
            IContextCollection contextCollection = InternalGroups.GetCurrentContextsOrNull();
            if (contextCollection != null)
            {
                contextCollection.ContextSelector.SelectedContextID.Value = (int)trackedContextId;
            }
        }

        /// <summary>
        /// The handler is removed from the previous group's total gain before the field moves to
        /// the current group, so only one gain property is watched at a time; on the first call the
        /// field is null and nothing is removed.
        /// </summary>
        private void UpdateAmplitudeSettingsProperties()
        {
            if (_amplitudeSettings?.TotalGain != null)
            {
                _amplitudeSettings.TotalGain.PropertyChanged -= OnGainPropertyChanged;
            }

            _amplitudeSettings = Groups.CurrentSelection.Value.AmplitudeSettings;
            _amplitudeSettings.TotalGain.PropertyChanged += OnGainPropertyChanged;
        }

        /// <summary>
        /// Only a change of the Contexts Value raises the setup changed event; other property
        /// notifications are ignored.
        /// </summary>
        private void OnCurrentContextChange(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IValueProperty<object>.Value))
            {
                _setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }
    }
}
