/*
 * Builds and owns the model layer over a business core taken from a business state machine. It
 * creates one model device per business device, plus the specimen, inspection, display, file,
 * playback, calibration and reading objects. The constructor's order matters: objects made from
 * the first device must exist before display settings, and display settings must exist before the
 * GPU model, file controller, layouts and readings. Setups flow both ways. ApplySetup validates,
 * applies the business part with the model detached, then applies the model, law-file and overlay
 * parts; ExtractFullSetup reads the same four parts back. InitializeStateMachine must run once
 * before state-driven handlers work.
 */
namespace Minoza.Model
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Utilities;
    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Capabilities;
    using Minoza.BusinessCore.FiniteStateMachine;
    using Minoza.BusinessCore.Playback;
    using Minoza.BusinessCore.Setup;
    using Minoza.DataComponent;
    using Minoza.Model.Layout.Configuration;
    using Minoza.Model.Playback;
    using Minoza.Model.StateMachine;
    using Minoza.Model.UltrasoundTechnology.Zoom;
    using Minoza.Model.Validation;
    using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

    #endregion

    /// <summary>
    /// Implements several narrow interfaces over one object, so collaborators that receive `this`
    /// (devices, layouts, calibration) see only the slice they need. Most state is created once in
    /// the constructor; the non-readonly fields are the ones rebuilt by UpdateFirstDevice or set
    /// after construction.
    /// </summary>
    public sealed class UltrasoundController : IInternalUltrasoundController, IGpuDestinationAccessor, IUltrasoundController, ISetupApplier, ISetupChangedEventRaiser, IDeviceFactory, IOverflowStatusNotifier, IDisposable
    {
        #region Fields

        /// <summary>
        /// Model devices, kept in the same index order as the business core's devices; index 0 is
        /// the first device.
        /// </summary>
        private readonly Devices _devices;
        /// <summary>
        /// Source of the business core; it is also handed to each device, the acquisition
        /// controller and the file controller.
        /// </summary>
        private readonly IBusinessStateMachine _businessStateMachine;
        private readonly IBusinessCore _businessCore;

        private readonly Data.GeoLocation _geoLocation;
        private readonly Specimen.Specimen _specimen;

        private readonly Inspection.Inspection _inspection;

        private readonly File.FileTraceability _fileTraceability;
        private readonly Version.SoftwareInformationSettings _softwareInformationSettings;

        private readonly File.StorageController _storageController;

        private readonly Probe.ProbeDataSources _probeDataSources;

        private readonly File.SetupComparer _setupComparer;

        private readonly Display.Palette.Palettes _palettes;
        private readonly Inspection.Encoder.Preset.EncoderPresets _encoderPresets;

        private readonly BusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly PlaybackCommandManager _playbackCommandManager;
        private readonly ModelEvents _events;
        private readonly Layout.Data.EmptyCyclePublisher _emptyCyclePublisher;
        private readonly DigitalOutput.DigitalOutputObserver _digitalOutputObserver;

        /// <summary>
        /// Built from the module type of business device 0. It is used in ValidateSetup for the
        /// model-side checks.
        /// </summary>
        private readonly Validation.ValidationInformation _setupValidationInformation;

        /// <summary>
        /// Reads the business state machine's current state through a lambda, so every zoom query
        /// sees the live state rather than the state at construction.
        /// </summary>
        private readonly StateAwareZoomAvailabilityRules _zoomAvailabilityRules;

        /// <summary>
        /// Built from the device list itself, so the names it generates follow devices added later.
        /// </summary>
        private readonly Probe.ProbeAssemblyNamesGenerator _probeNamesGenerator;
        private readonly Reading.IReadingSource _readingSource;
        /// <summary>
        /// Passed to readings settings and the calibration model when they are created or
        /// recreated.
        /// </summary>
        private readonly bool _isExecutingTests;
        private readonly Display.DisplaySettings _displaySettings;
        private readonly ModelGpu _modelGpu;
        private readonly File.FileController _fileController;
        private readonly Layout.ScanPlanLayouts _scanPlanLayouts;

        /// <summary>
        /// Cached copy of `_devices.InternalItems[0]`. It is refreshed only in InitializeDevices
        /// and UpdateFirstDevice, and all first-device-dependent objects below are built from it.
        /// </summary>
        private IInternalDevice _firstDevice;
        private UltrasoundTechnology.Calibration.CalibrationModel _calibrationModel;
        private Indication.IndicationTable _indicationTable;
        private Reading.ReadingsSettings _readingsSettings;
        private UltrasoundTechnology.PercentageMode _percentageMode;
        private Layout.LayoutSelector _layoutSelector;
        /// <summary>
        /// Rebuilt by UpdateFirstDevice. Delegates that call through this field reach the current
        /// instance, but objects handed the old instance keep it until they receive
        /// UpdateDependencies or a similar call.
        /// </summary>
        private AcquisitionController _acquisitionController;
        private IGpuDestination _gpuDestination;
        /// <summary>
        /// Null until InitializeStateMachine runs. GetCurrentLayout and GetChangeGroupScopeWrapper
        /// check for that; OnStateChanged and AttachToBusiness read it directly.
        /// </summary>
        private IInternalStateMachine _stateMachine;
        /// <summary>
        /// Created only when the software is not a scan plan app, so it can stay null; Dispose uses
        /// a null-conditional call for that reason.
        /// </summary>
        private StateTransiter _stateTransiter;
        /// <summary>
        /// Version recorded into extracted setups. It comes from the last applied setup, or lazily
        /// from a fresh setup's version on the first extract.
        /// </summary>
        private Setup.Version _setupCreationVersion;
        /// <summary>
        /// Set only through the DelegatedFileAccess setter. While null, ActivateModelSetupChanged
        /// does nothing.
        /// </summary>
        private File.IFileAccess _delegatedFileAccess;
        /// <summary>
        /// First non-null value passed to SetDefaultSetup; it seeds devices created afterwards.
        /// </summary>
        private Tool.Setup _defaultSetup;

        #endregion

        #region Public Properties

        public IDevices Devices
        {
            get
            {
                return _devices;
            }
        }

        /// <summary>
        /// Explicit interface members return the same `_devices` instance as the public property,
        /// typed to the internal interface.
        /// </summary>
        IInternalDevices IInternalUltrasoundController.InternalDevices
        {
            get
            {
                return _devices;
            }
        }

        internal IReadOnlyList<IInternalDevice> InternalDevices
        {
            get
            {
                return _devices.InternalItems;
            }
        }

        /// <summary>
        /// Comes from the device selector, so it can differ from `_firstDevice`, which is always
        /// item 0.
        /// </summary>
        IInternalDevice IInternalUltrasoundController.CurrentDevice
        {
            get
            {
                return _devices.InternalSelector.InternalCurrentDevice;
            }
        }

        /// <summary>
        /// The setter also pushes the destination to every device through `_devices`, so assigning
        /// here is the way to reach them all. Dispose disposes the stored destination if one was
        /// set.
        /// </summary>
        public IGpuDestination GpuDestination
        {
            get
            {
                return _gpuDestination;
            }
            set
            {
                _gpuDestination = value;
                _devices.SetGpuDestination(value);
            }
        }

        public File.IInternalFileController InternalFileController
        {
            get { return _fileController; }
        }

        public Specimen.IInternalSpecimen InternalSpecimen
        {
            get { return _specimen; }
        }

        Inspection.IInternalInspection IInternalUltrasoundController.InternalInspection
        {
            get { return _inspection; }
        }

        public IStorageController StorageController
        {
            get
            {
                return _storageController;
            }
        }

        public IModelGpu ModelGpu
        {
            get
            {
                return this._modelGpu;
            }
        }

        public UltrasoundTechnology.Calibration.ICalibrationModel CalibrationModel
        {
            get
            {
                return _calibrationModel;
            }
        }

        UltrasoundTechnology.Calibration.IInternalCalibrationModel IInternalUltrasoundController.InternalCalibrationModel
        {
            get
            {
                return _calibrationModel;
            }
        }

        public Specimen.ISpecimen Specimen
        {
            get { return _specimen; }
        }

        public Inspection.IInspection Inspection
        {
            get { return _inspection; }
        }

        Display.IDisplaySettings IUltrasoundController.DisplaySettings
        {
            get { return _displaySettings; }
        }

        public Display.DisplaySettings DisplaySettings
        {
            get { return _displaySettings; }
        }

        public Display.IInternalDisplaySettings InternalDisplaySettings
        {
            get { return _displaySettings; }
        }
        public File.ILocalSettings LocalSettings { get; }

        public File.IFileTraceability FileTraceability
        {
            get
            {
                return _fileTraceability;
            }
        }

        public Data.IGeoLocation GeoLocation
        {
            get { return _geoLocation; }
        }

        public Version.ISoftwareInformationSettings SoftwareInformationSettings
        {
            get { return _softwareInformationSettings; }
        }

        public Reading.IReadingsSettings ReadingsSettings
        {
            get { return _readingsSettings; }
        }

        public Probe.IProbeDataSources ProbeSources
        {
            get { return _probeDataSources; }
        }

        public IStateMachine StateMachine
        {
            get { return _stateMachine; }
        }

        public Display.Palette.IPalettes Palettes
        {
            get { return _palettes; }
        }

        public Inspection.Encoder.Preset.IEncoderPresets EncoderPresets
        {
            get { return _encoderPresets; }
        }

        public IEvents Events
        {
            get
            {
                return _events;
            }
        }

        public IHydraScanDeckEmulator ScanDeckEmulator
        {
            get
            {
                return _businessCore.ScanDeckEmulator;
            }
        }

        public File.IFileController FileController
        {
            get
            {
                return this._fileController;
            }
        }

        public Layout.IScanPlanLayouts ScanPlanLayouts
        {
            get { return this._scanPlanLayouts; }
        }

        public Indication.IIndicationTable IndicationTable
        {
            get
            {
                return _indicationTable;
            }
        }

        public IDebugMenuClearCommand DebugMenuClearCommand { get; set; }

        public File.ISetupComparer SetupComparer
        {
            get
            {
                return _setupComparer;
            }
        }

        /// <summary>
        /// Write-only. The value is checked with ThrowIfNull first, then shared with the file
        /// controller and the playback manager. Playback is enabled only when the access can seek,
        /// so a non-seekable source leaves CanPlayBack false.
        /// </summary>
        public File.IFileAccess DelegatedFileAccess
        {
            set
            {
                value.ThrowIfNull();

                _delegatedFileAccess = value;
                _fileController.SetDelegatedFileAccess(value, nameof(DelegatedFileAccess));
                _playbackCommandManager.SetFileAccess(value);
                _playbackCommandManager.CanPlayBack = value.CanSeek;
            }
        }

        public IAcquisitionController AcquisitionController
        {
            get
            {
                return _acquisitionController;
            }
        }

        IInternalAcquisitionController IInternalUltrasoundController.InternalAcquisitionController
        {
            get { return _acquisitionController; }
        }

        public Layout.Data.EmptyCyclePublisher EmptyCyclePublisher
        {
            get
            {
                return _emptyCyclePublisher;
            }
        }

        public DigitalOutput.IDigitalOutputObserver DigitalOutputObserver
        {
            get
            {
                return _digitalOutputObserver;
            }
        }

        #endregion

        /// <summary>
        /// Construction order is a dependency chain. Specimen and inspection come before the
        /// pipeline configurator, which registers the inspection's encoder handler.
        /// InitializeDevices creates the acquisition controller, percentage mode and layout
        /// selector that display settings need. Display settings then feed the GPU model, file
        /// controller, scan plan layouts and readings. Device parameters and the specimen event
        /// subscription come last, once everything they touch exists.
        /// </summary>
        public UltrasoundController(
            File.IModelStorageLocations storageLocations,
            Probe.ProbeDataSources probeDataSources,
            IBusinessStateMachine businessStateMachine,
            Reading.IReadingSource readingSource,
            Display.IApplicationDisplaySettings applicationDisplaySettings,
            File.ILocalSettings localSettings,
            string setupFilePath,
            bool isDefaultSetup,
            bool isTemporarySetup,
            string defaultFileName,
            bool isExecutingTests,
            Version.ISystemInformation systemInformation)
        {
            // Checked first because the very next lines dereference `BusinessCore`.
            if (businessStateMachine == null)
            {
                throw new ArgumentNullException(nameof(businessStateMachine));
            }

            _businessStateMachine = businessStateMachine;
            _businessCore = businessStateMachine.BusinessCore;

            this.LocalSettings = localSettings;
            _probeDataSources = probeDataSources;

            _readingSource = readingSource;
            _isExecutingTests = isExecutingTests;

            _devices = new Devices(
                _businessCore.Devices,
                this,
                this);

            // The lambda captures the parameter, not the field, so it reads the same state machine
            // for the controller's lifetime.
            _zoomAvailabilityRules = new StateAwareZoomAvailabilityRules(() => businessStateMachine.CurrentState);

            _probeNamesGenerator = new Probe.ProbeAssemblyNamesGenerator(_devices.Items);

            // Creates a static accessor that the next line already queries through `Instance`.
            // Dispose tears it down last.
            Tool.StateMachineAccessor.Create(businessStateMachine);
            _probeDataSources.SetStateReadOnly(Tool.StateMachineAccessor.Instance.IsInCalibrationState);

            _softwareInformationSettings = new Version.SoftwareInformationSettings(systemInformation);

            _storageController = new File.StorageController(storageLocations);

            _geoLocation = new Data.GeoLocation(localSettings);

            _fileTraceability = new File.FileTraceability(localSettings);

            // Indexes business device 0, so construction requires at least one business device;
            // InitializeDevices and ModelGpu rely on the same thing.
            _setupValidationInformation = Validation.ValidationInformationFactory.CreateSetupValidationInformation(
                (Version.ModuleType)businessStateMachine.BusinessCore.Devices.Items[0].ModuleId);

            _specimen = CreateSpecimen();
            _inspection = CreateInspection();

            // The palettes get the setup-changed callback, so palette edits mark the setup as
            // modified unless a setup is being loaded.
            _palettes = new Display.Palette.Palettes(ActivateModelSetupChanged);

            _encoderPresets = CreateEncoderPresets();

            _businessPipelineConfigurator = CreateBusinessPipelineConfigurator();

            _emptyCyclePublisher = new Layout.Data.EmptyCyclePublisher();

            _playbackCommandManager = CreatePlaybackCommandManager();

            _events = new ModelEvents(this._playbackCommandManager);

            _digitalOutputObserver = CreateDigitalOutputObserver();

            // Must precede CreateDisplaySettings, which reads `_percentageMode`, `_firstDevice`
            // and `_layoutSelector` set here.
            InitializeDevices();

            _displaySettings = CreateDisplaySettings(
                applicationDisplaySettings,
                setupFilePath,
                isDefaultSetup,
                isTemporarySetup,
                defaultFileName);

            // Uses the percentage mode exposed by display settings, so it has to follow their
            // creation.
            _modelGpu = new ModelGpu(
                _displaySettings.PercentageMode,
                _businessCore.Devices.Items[0]);

            _fileController = CreateFileController(_businessStateMachine);

            _scanPlanLayouts = this.CreateScanPlanLayouts();

            // Readings, calibration and indication table need display settings and the acquisition
            // controller, so this waits until both exist.
            InitializeStuffDependingOnFirstDevice();

            _setupComparer = CreateSetupComparer();

            // Hands devices the readings settings created just above; calling it earlier would
            // pass null.
            SetDeviceParameters();
            RegisterToEvents();
        }

        /// <summary>
        /// Subscriptions are dropped first, so no specimen change reaches devices while they are
        /// being disposed. The static state-machine accessor is released last.
        /// </summary>
        public void Dispose()
        {
            UnregisterFromEvents();
            _playbackCommandManager.Dispose();
            _acquisitionController.Dispose();
            _geoLocation.Dispose();
            _specimen.Dispose();
            _inspection.Dispose();
            _modelGpu.Dispose();
            _calibrationModel.Dispose();
            _scanPlanLayouts.Dispose();
            _indicationTable.Dispose();
            _readingsSettings.Dispose();
            ((IDisposable)_gpuDestination)?.Dispose();
            // The transiter is null in scan plan apps, and the GPU destination is null unless
            // someone assigned one, hence the null-conditional calls.
            _stateTransiter?.Dispose();
            _businessPipelineConfigurator.Dispose();
            _percentageMode.Dispose();
            _layoutSelector.Dispose();
            _digitalOutputObserver.StopObserving();

            _devices.Dispose();

            // `_stateMachine` is null if InitializeStateMachine never ran.
            if (_stateMachine != null)
            {
                _stateMachine.StateChanged -= OnStateChanged;
            }

            Tool.StateMachineAccessor.Dispose();
        }

        public void UpdateTrackingMode()
        {
            _devices.UpdateTrackingMode();
        }

        #region ISetupApplier

        /// <summary>
        /// Combines business setup, model setup, law files of business device 0, and the specimen's
        /// custom overlay into one setup. ApplySetup consumes these same four parts.
        /// </summary>
        public Tool.Setup ExtractFullSetup()
        {
            BusinessSetup businessSetup = _businessCore.ExtractSetup();
            Setup.ModelSetup modelSetup = ExtractSetup();
            IReadOnlyDictionary<uint, byte[]> lawFilesSetup =
                _businessCore.Devices.Items[0].ContextGroups.ExtractLawFilesSetup();
            Tool.CustomOverlaySetup customOverlaySetup = _specimen.ExtractCustomOverlaySetup();

            return new Tool.Setup(businessSetup, modelSetup, lawFilesSetup, customOverlaySetup);
        }

        /// <summary>
        /// Any validation entry at all, whatever its type, makes the setup rejected with an
        /// ArgumentException.
        /// </summary>
        private void ValidateSetupAndThrowIfInvalid(Tool.Setup setup, bool isLoadingData)
        {
            IValidationResult validationResult = ValidateSetup(setup, isLoadingData);
            if (validationResult.Validations.Any())
            {
                throw new ArgumentException("Invalid setup.");
            }
        }

        /// <summary>
        /// Validation runs before anything changes, so an invalid setup leaves the controller
        /// untouched. The returned set lists the adjustments the business core reported while
        /// applying; it is empty if the business core returned null.
        /// </summary>
        public HashSet<Validation.AdjustmentType> ApplySetup(Tool.Setup setup)
        {
            ValidateSetupAndThrowIfInvalid(setup, false);

            HashSet<Validation.AdjustmentType> adjustments = new HashSet<Validation.AdjustmentType>();
            BusinessSetup businessSetup = setup.Business;
            Setup.ModelSetup modelSetup = setup.Model;

            // Property-changed notifications stay off until the whole setup is applied. If a step
            // throws, the scope is still disposed.
            using (NotificationLockProvider.Instance.GetDisablePropertyChangedScope())
            {

            // In scan plan apps the device list is adjusted to the setup's device setups before
            // any business values are applied.
            if (IsScanPlanApp())
            {
                _devices.AdjustDevicesBeforeLoadSetup(modelSetup.DeviceSetups);
            }

            // The per-device receiver flags come from the model setup but are consumed by the
            // business core, so the maps are built here, before the business apply.
            IReadOnlyList<IReadOnlyDictionary<int, bool>> hasReceiverMaps = GetHasReceiverMaps(modelSetup.DeviceSetups);

            // Inside this scope the model is detached and the business SetupChanged handler is
            // unsubscribed. Business parameter changes made while applying therefore don't flag
            // the setup as changed. Leaving the scope reattaches every part and resubscribes.
            using (GetDetachAttachBusinessScope())
            {
                HashSet<Validation.AdjustmentType> adjustmentsFromBusiness = _businessCore.ApplySetup(businessSetup, hasReceiverMaps);
                if (adjustmentsFromBusiness != null)
                {
                    adjustments.AddRange(adjustmentsFromBusiness);
                }
            }

            // Model values are applied after the business core, once the model has been reattached
            // to the updated business objects.
            ApplySetup(modelSetup);

            // Law files are applied to business device 0 only, matching where ExtractFullSetup
            // reads them.
            _businessCore.Devices.Items[0].ContextGroups.ApplyLawFilesSetup(setup.LawFiles);

            _specimen.ApplyCustomOverlay(setup.CustomOverlaySetup);

            }

            return adjustments;
        }

        /// <summary>
        /// Builds one connector-to-has-receiver map per device setup, merging phased-array and
        /// conventional single-element probe assemblies. Example: phased-array assembly on
        /// connector 1 with a receiver plus conventional assembly on connector 2 without gives {1:
        /// true, 2: false}. Dictionary.Add throws if the same connector identifier appears twice
        /// for one device. A null list returns null.
        /// </summary>
        internal static IReadOnlyList<IReadOnlyDictionary<int, bool>> GetHasReceiverMaps(IReadOnlyList<Setup.DeviceSetup> devicesSetups)
        {
            var result = new List<Dictionary<int, bool>>();
            if (devicesSetups == null)
            {
                return null;
            }

            for (int i = 0; i < devicesSetups.Count; i++)
            {
                var deviceSetup = devicesSetups[i];
                var map = new Dictionary<int, bool>();
                foreach (var probeAssemblySetup in deviceSetup.PhasedArrayTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup)
                {
                    map.Add(probeAssemblySetup.ConnectorIdentifier, probeAssemblySetup.ProbeAssemblyHasReceiver);
                }
                foreach (var probeAssemblySetup in deviceSetup.ConventionalTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup)
                {
                    map.Add(probeAssemblySetup.ConnectorIdentifier, probeAssemblySetup.ProbeAssemblyHasReceiver);
                }

                result.Add(map);
            }

            return result;
        }

        /// <summary>
        /// Creation version prefers the setup's CreationVersion and falls back to its Version,
        /// copied into a new object. Percentage mode is applied first and the indication table
        /// cleared before the other parts. Devices are applied before display settings and
        /// inspection, and encoder presets before encoder resolutions are updated from the current
        /// preset.
        /// </summary>
        private void ApplySetup(Setup.ModelSetup setup)
        {
            _setupCreationVersion = setup.CreationVersion != null ? new Setup.Version(setup.CreationVersion) : new Setup.Version(setup.Version);

            _displaySettings.ApplyPercentageModeSetup(setup);

            _indicationTable.Clear();

            _softwareInformationSettings.ApplySetup(setup.SoftwareInformation);
            _geoLocation.ApplySetup(setup.GeoCoordinate);
            _fileTraceability.ApplySetup(setup.FileTraceability);

            _specimen.ApplySetup(setup.Specimen);

            _palettes.ApplySetup(setup.GeneralDisplay.PalettesSetup);

            _devices.ApplySetup(setup.DeviceSetups, setup.Cursors.MovingMode);

            _displaySettings.ApplySetup(setup);

            _inspection.ApplySetup();

            //save file name
            _fileController.SaveNameGenerator.Prefix.Value = setup.SaveFileName;

            _encoderPresets.ApplySetup(setup.EncoderPresetSetup);
            _inspection.UpdateEncodersDefaultResolution(_encoderPresets.CurrentPreset);

            // Reads device setup 0, so a model setup with no device setups cannot be applied.
            uint groupID = setup.DeviceSetups[0].GroupSetups.CurrentGroupID; //This does not change during the setup application so it can be changed at the end (except probe settings which slightly change FocalPlaneAcquisitionResolution).
            //DO NOT CHANGE BEFORE GROUP CALIBRATIONS BECAUSE THE FOLLOWING FUNCTION POPULATES AND HAVE SIDE EFFECTS THAT AFFECT THE GROUP CALIBRATION.
            _acquisitionController.ChangeGroupIndex(groupID);
        }

        /// <summary>
        /// Creates a fresh model setup and fills it from each model part. If no setup was ever
        /// applied, the fresh setup's own version becomes the creation version and is kept for
        /// later extracts. Cursor positions come from the first device only.
        /// </summary>
        private Setup.ModelSetup ExtractSetup()
        {
            Setup.ModelSetup modelSetup = new Setup.ModelSetup();
            if (_setupCreationVersion == null)
            {
                _setupCreationVersion = new Setup.Version(modelSetup.Version);
            }

            modelSetup.CreationVersion = new Setup.Version(_setupCreationVersion);
            modelSetup.DeviceSetups = _devices.ExtractSetup();
            modelSetup.Cursors = _devices.FirstDevice.InternalCursorPositions.ExtractSetup();

            _softwareInformationSettings.ExtractSetup(modelSetup.SoftwareInformation);

            modelSetup.GeoCoordinate = _geoLocation.ExtractSetup();
            modelSetup.FileTraceability = _fileTraceability.ExtractSetup();

            modelSetup.Specimen = _specimen.ExtractSetup();

            modelSetup.SaveFileName = _fileController.SaveNameGenerator.Prefix.Value;
            _displaySettings.ExtractSetup(modelSetup);

            modelSetup.GeneralDisplay.PalettesSetup = _palettes.ExtractSetup();

            modelSetup.EncoderPresetSetup = _encoderPresets.ExtractSetup();

            return modelSetup;
        }

        /// <summary>
        /// Returns [current file name, model setup text, business setup text]. The model's save
        /// date is set to DateTime.Today and its save name emptied, the same normalization
        /// ReadSetup applies, so the two methods' outputs line up field for field.
        /// </summary>
        public string[] GetCurrentSetup()
        {
            Setup.ModelSetup modelSetup = ExtractSetup();
            modelSetup.GeneralDisplay.SaveDateTime = DateTime.Today;
            modelSetup.SaveFileName = string.Empty;

            BusinessSetup businessSetup = _businessCore.ExtractSetup();

            return new[]
                   {
                       _displaySettings.FileName.Value,
                       modelSetup.ToString(),
                       businessSetup.ToString()
                   };
        }

        /// <summary>
        /// Reads both setup parts from a file through the delegated file access (Item1 model, Item2
        /// business). The file name returned is the setup's stored save name, captured before that
        /// field is emptied.
        /// </summary>
        public string[] ReadSetup(string filePath)
        {
            var setupTuple = _fileController.DelegatedFileAccess.ReadSetup(filePath);

            Setup.ModelSetup modelSetup = setupTuple.Item1;
            modelSetup.GeneralDisplay.SaveDateTime = DateTime.Today;

            string fileName = modelSetup.SaveFileName;
            modelSetup.SaveFileName = string.Empty;

            return new[]
            {
                fileName,
                modelSetup.ToString(),
                setupTuple.Item2.ToString()
            };
        }

        #endregion

        /// <summary>
        /// Allowed once, with a non-null machine; a second call throws InvalidOperationException.
        /// The state transiter is created from the first device only outside scan plan apps. The
        /// layout selector is refreshed unless the state is Setup. OnStateChanged runs once to sync
        /// the parts with the current state before the handler is subscribed.
        /// </summary>
        public void InitializeStateMachine(IInternalStateMachine stateMachine)
        {
            if (stateMachine == null)
            {
                throw new ArgumentNullException(nameof(stateMachine));
            }

            if (_stateMachine != null)
            {
                throw new InvalidOperationException("Do not call initialize state machine more than once.");
            }

            _stateMachine = stateMachine;

            if (!_businessCore.SoftwareCapabilities.IsScanPlanApp)
            {
                _stateTransiter = _firstDevice.CreateStateTransiter(_stateMachine, this);
                stateMachine.InitializeTransitions(_stateTransiter);
            }

            _acquisitionController.InitializeStateMachine(stateMachine);
            _devices.SetStateMachine(stateMachine);

            if (stateMachine.CurrentState != State.Setup)
            {
                _displaySettings.LayoutSettings.UpdateLayoutSelector();
            }

            _calibrationModel.StateMachine = stateMachine;

            OnStateChanged();
            stateMachine.StateChanged += OnStateChanged;
        }

        /// <summary>
        /// Wraps DetachFromBusiness and AttachToBusiness as the enter and exit actions of one
        /// scope, for use in a using block such as ApplySetup's.
        /// </summary>
        public ScopeWrapper GetDetachAttachBusinessScope()
        {
            return new ScopeWrapper(DetachFromBusiness, AttachToBusiness);
        }
        
        public void ActivateLayoutOnSelection()
        {
            _displaySettings.ActivateLayoutOnSelection();
        }

        /// <summary>
        /// Returns early at the first missing section. A null setup reports both empty sections,
        /// but a null business section stops before the model section is checked. An unsupported
        /// module reports only ModuleNotSupported. Otherwise business, model and cross-section
        /// checks all add into one result, so an empty result means valid.
        /// </summary>
        public IValidationResult ValidateSetup(Tool.Setup setup, bool isLoadingData)
        {
            ValidationResult validationResult = new ValidationResult();
            if (setup == null)
            {
                validationResult.Add(ValidationType.EmptyBusinessSection);
                validationResult.Add(ValidationType.EmptyModelSection);
                return validationResult;
            }

            if (setup.Business == null)
            {
                validationResult.Add(ValidationType.EmptyBusinessSection);
                return validationResult;
            }

            if (setup.Model == null)
            {
                validationResult.Add(ValidationType.EmptyModelSection);
                return validationResult;
            }

            DeviceCapabilities deviceCapabilities = GetDeviceCapabilitiesForValidation(setup.Model);
            if (deviceCapabilities == null)
            {
                validationResult.Add(ValidationType.ModuleNotSupported);
                return validationResult;
            }

            HashSet<ValidationType> businessSetupValidations = Minoza.BusinessCore.Setup.Validation.ValidateSetup(
                _businessCore.SoftwareCapabilities,
                deviceCapabilities,
                setup.Business,
                isLoadingData);
            validationResult.InternalValidations.AddRange(businessSetupValidations);

            Validation.Validation.ValidateSetup(setup.Model, _setupValidationInformation, isLoadingData, _businessCore.SoftwareCapabilities, validationResult);

            Validation.GlobalSetupValidation.ValidateSetups(setup.Business, setup.Model, validationResult);

            return validationResult;
        }

        /// <summary>
        /// In scan plan apps, capabilities are built from the module type recorded in the setup,
        /// and null is returned when that type is missing, no parameters factory exists, or the
        /// type is unsupported. Otherwise the capabilities of business device 0 are used.
        /// </summary>
        private DeviceCapabilities GetDeviceCapabilitiesForValidation(Setup.ModelSetup setup)
        {
            if (IsScanPlanApp())
            {
                var moduleType = GetSetupModuleType(setup);
                if (!moduleType.HasValue)
                {
                    return null;
                }

                var deviceParametersFactory = _businessCore.DeviceParametersFactory;
                if (deviceParametersFactory == null)
                {
                    return null;
                }

                if (!deviceParametersFactory.IsModuleTypeSupported(moduleType.Value))
                {
                    return null;
                }

                return deviceParametersFactory.CreateDeviceCapabilities(moduleType.Value);
            }

            return _businessCore.Devices.Items[0].DeviceCapabilities;
        }

        private bool IsScanPlanApp()
        {
            return _businessCore.SoftwareCapabilities.IsScanPlanApp;
        }

        /// <summary>
        /// A null setup, a null device list or an empty device list all yield null; otherwise the
        /// module id of device setup 0 is converted.
        /// </summary>
        private static Version.ModuleType? GetSetupModuleType(Setup.ModelSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            if (setup.DeviceSetups == null)
            {
                return null;
            }

            if (setup.DeviceSetups.Count == 0)
            {
                return null;
            }

            return SetupEnumsConverter.Convert(setup.DeviceSetups[0].HardwareInformation.ModuleId);
        }

        /// <summary>
        /// Handed to each device as a factory. Before a state machine exists, or while its state is
        /// Unknown, it returns a no-op disposable. Otherwise the returned scope does nothing on
        /// entry and replays playback data into the layout when the group change ends.
        /// </summary>
        private IDisposable GetChangeGroupScopeWrapper()
        {
            if (_stateMachine == null ||
                _stateMachine.CurrentState == State.Unknown)
            {
                return Tool.NullDisposable.Instance;
            }

            return new ScopeWrapper(
                () => { },
                () =>
                    {
                        _displaySettings.LayoutSettings.PlaybackDataAfterCurrentGroupChange(_playbackCommandManager);
                    });
        }

        /// <summary>
        /// Given to the playback command manager as a delegate, so the layout is resolved at each
        /// use. No layout is returned without a state machine, in the Unknown state, or during
        /// Calibration.
        /// </summary>
        private Layout.ILayout GetCurrentLayout()
        {
            if (_stateMachine == null)
            {
                return null;
            }

            State currentState = _stateMachine.CurrentState;
            if (currentState == State.Unknown)
            {
                return null;
            }

            if (currentState == State.Calibration)
            {
                return null;
            }

            return DisplaySettings.Layout.Selected.Value;
        }

        /// <summary>
        /// Forwards the new state to inspection, devices and display settings in that order.
        /// </summary>
        private void OnStateChanged()
        {
            State state = _stateMachine.CurrentState;
            _inspection.OnStateChanged(state);
            _devices.OnStateChanged(state);
            _displaySettings.OnStateChanged(state);
        }

        /// <summary>
        /// Ignored until delegated file access is set and while that access reports a setup being
        /// loaded, so loading a file does not mark the setup as modified. `IsLoadingSetup` is
        /// invoked on every call, giving the live status.
        /// </summary>
        private void ActivateModelSetupChanged()
        {
            if (_delegatedFileAccess == null || _delegatedFileAccess.IsLoadingSetup.Invoke())
            {
                return;
            }

            _displaySettings.SetIsSetupChange(true);
        }

        /// <summary>
        /// Counterpart of AttachToBusiness; each part detached here is reattached there.
        /// </summary>
        private void DetachFromBusiness()
        {
            _displaySettings.DetachFromBusiness();
            _specimen.DetachFromBusiness();
            _inspection.DetachFromBusiness();
            _acquisitionController.DetachFromBusiness();
            _devices.DetachFromBusiness();

            //this is on purpose placed here, i don't want the business core to update business parameters from the model setup
            _businessCore.SetupChangedWatcher.SetupChanged -= OnSetupChangedWatcherSetupChanged;
        }

        /// <summary>
        /// Reads `_stateMachine.CurrentState`, so it expects InitializeStateMachine to have run.
        /// Loaded probes are cleared before the parts reattach. Display settings reattach only when
        /// the state is known. Each Attach adds a handler that DetachFromBusiness removes, so calls
        /// must stay paired to keep a single subscription.
        /// </summary>
        private void AttachToBusiness()
        {
            _displaySettings.SetPercentageModeWithoutChangingBusiness(200d); //Currently we do not want that setups change percentage.
            _probeDataSources?.ClearLoadedProbes();
            _specimen.AttachToBusiness();
            _inspection.AttachToBusiness();
            _acquisitionController.AttachToBusiness();

            State state = _stateMachine.CurrentState;
            _devices.AttachToBusiness(state);

            //this is on purpose placed here, i don't want the business core to update business parameters from the model setup
            _businessCore.SetupChangedWatcher.SetupChanged += OnSetupChangedWatcherSetupChanged;

            if (state != State.Unknown)
            {
                _displaySettings.AttachToBusiness();
            }
        }

        /// <summary>
        /// Passed to every device as a callback; it turns on both the cursor and its value labels.
        /// </summary>
        private void ShowCursorsAndLabels()
        {
            _displaySettings.ShowCursor.Value = true;
            _displaySettings.ShowCursorValues.Value = true;
        }

        /// <summary>
        /// The change source is not used; any business-side setup change marks the setup as
        /// changed, without the loading check that ActivateModelSetupChanged applies.
        /// </summary>
        private void OnSetupChangedWatcherSetupChanged(string sourceOfChange)
        {
            _displaySettings.SetIsSetupChange(true);
        }
        
        /// <summary>
        /// Paired with UnregisterFromEvents, which Dispose calls first.
        /// </summary>
        private void RegisterToEvents()
        {
            _specimen.ConfigurationChanged += OnSpecimenConfigurationChanged;
        }

        private void UnregisterFromEvents()
        {
            _specimen.ConfigurationChanged -= OnSpecimenConfigurationChanged;
        }

        /// <summary>
        /// Any specimen configuration change is pushed to all devices.
        /// </summary>
        private void OnSpecimenConfigurationChanged(object sender, EventArgs eventArgs)
        {
            _devices.OnSpecimenConfigurationChanged();
        }

        #region Stuff Depending on First Device

        private Specimen.Specimen CreateSpecimen()
        {
            return new Specimen.Specimen(
                _businessCore.SpecimenFactory,
                _businessCore.Specimen);
        }

        private Inspection.Inspection CreateInspection()
        {
            return new Inspection.Inspection(
                _businessCore.DataArea,
                _businessCore,
                _businessCore.DataPipeline,
                _businessCore.Encoding);
        }

        private static Inspection.Encoder.Preset.EncoderPresets CreateEncoderPresets()
        {
            return new Inspection.Encoder.Preset.EncoderPresets();
        }

        /// <summary>
        /// Requires `_inspection` to exist already, because its encoder data handler is registered
        /// here.
        /// </summary>
        private BusinessPipelineConfigurator CreateBusinessPipelineConfigurator()
        {
            BusinessPipelineConfigurator result = new BusinessPipelineConfigurator(
                _businessCore,
                _encoderPresets,
                canAddAlarmsConfiguration: true);

            result.RegisterEncoderDataHandler(_inspection.EncoderDataHandler);
            return result;
        }

        /// <summary>
        /// The layout is supplied as the GetCurrentLayout method group, so playback asks for the
        /// layout when it needs one. The GPU clear configuration and the manager share the context
        /// groups of business device 0.
        /// </summary>
        private PlaybackCommandManager CreatePlaybackCommandManager()
        {
            Model.Tool.Timer.DispatcherTimerFactory dispatcherTimerFactory = new Tool.Timer.DispatcherTimerFactory();
            var contextGroups = _businessCore.Devices.Items[0].ContextGroups;
            return new PlaybackCommandManager(
                _businessCore.DataArea,
                GetCurrentLayout,
                _emptyCyclePublisher,
                new PlaybackFilters(),
                dispatcherTimerFactory,
                _businessCore.ApplicationSequencesHelper,
                new GpuClearConfiguration(contextGroups),
                contextGroups);
        }

        /// <summary>
        /// Observation starts immediately; Dispose calls StopObserving.
        /// </summary>
        private DigitalOutput.DigitalOutputObserver CreateDigitalOutputObserver()
        {
            DigitalOutput.DigitalOutputObserver result = new DigitalOutput.DigitalOutputObserver();
            result.Observe(_businessCore.DataPipeline);
            return result;
        }

        /// <summary>
        /// Built from `_firstDevice`, so it can only be called after that field is set; both
        /// InitializeDevices and UpdateFirstDevice call it after assigning it.
        /// </summary>
        internal AcquisitionController CreateAcquisitionController()
        {
            return new AcquisitionController(
                _businessStateMachine,
                _firstDevice.InternalGroups,
                _businessPipelineConfigurator,
                _emptyCyclePublisher);
        }

        /// <summary>
        /// The comparer holds delegates, so each comparison extracts the current model and business
        /// setups instead of snapshots.
        /// </summary>
        private File.SetupComparer CreateSetupComparer()
        {
            return new File.SetupComparer(
                () => ExtractSetup(),
                () => _businessCore.ExtractSetup());
        }

        /// <summary>
        /// Shares the notification lock provider's property-changed lock with ApplySetup, whose
        /// disable scope silences these settings while a setup is applied.
        /// </summary>
        private Display.DisplaySettings CreateDisplaySettings(
            Display.IApplicationDisplaySettings applicationDisplaySettings,
            string setupFilePath,
            bool isDefaultSetup,
            bool isTemporarySetup,
            string defaultFileName)
        {
            return new Display.DisplaySettings(
                NotificationLockProvider.Instance.PropertyChangedLock,
                _businessCore,
                _percentageMode,
                _firstDevice.InternalGroups,
                applicationDisplaySettings,
                setupFilePath,
                isDefaultSetup,
                _layoutSelector,
                isTemporarySetup,
                defaultFileName,
                _specimen,
                IsScanPlanApp());
        }

        private File.FileController CreateFileController(IBusinessStateMachine businessStateMachine)
        {
            var probeFileServices = new File.ProbeFileServices(_probeDataSources);
            return new File.FileController(
                _displaySettings,
                _acquisitionController,
                _firstDevice.Groups,
                probeFileServices,
                _businessCore.ApplicationSequencesHelper,
                businessStateMachine);
        }

        /// <summary>
        /// The lambdas read `_firstDevice` on every call, so layouts follow UpdateFirstDevice. The
        /// ShowCursor property, by contrast, is captured once here.
        /// </summary>
        private Layout.ScanPlanLayouts CreateScanPlanLayouts()
        {
            return new Layout.ScanPlanLayouts(
                this,
                () => _firstDevice.NoPlaybackZoomCommand,
                () => _firstDevice.PatchAxisContainer,
                this._displaySettings.ShowCursor,
                _businessCore.ApplicationSequencesHelper);
        }

        /// <summary>
        /// Gives every device the shared readings, display and acquisition objects created by the
        /// constructor.
        /// </summary>
        private void SetDeviceParameters()
        {
            this._devices.SetDeviceParameters(
                this._readingsSettings,
                this._displaySettings,
                this._acquisitionController);
        }

        #endregion

        /// <summary>
        /// Marks the setup as changed directly, with no check for a setup being loaded.
        /// </summary>
        public void RaiseSetupChangedEvent()
        {
            _displaySettings.SetIsSetupChange(true);
        }

        /// <summary>
        /// Only the first non-null value is kept; later calls are ignored, and passing null leaves
        /// the slot open. Devices built during construction see null because nothing can set it
        /// that early.
        /// </summary>
        public void SetDefaultSetup(Tool.Setup defaultSetup)
        {
            if (_defaultSetup != null)
            {
                return;
            }

            _defaultSetup = defaultSetup;
        }

        #region Devices

        /// <summary>
        /// Wraps the business device at the same index. It is named with a one-based number, so
        /// index 0 becomes "DEVICE-1". The device is seeded from the default setup, and in scan
        /// plan apps gets a group probe assembly synchronizer.
        /// </summary>
        private IInternalDevice CreateDevice(int deviceIndex)
        {
            Minoza.BusinessCore.IDevice device = _businessCore.Devices.Items[deviceIndex];

            Device newDevice = new Device(
                _probeDataSources,
                _businessStateMachine,
                _readingSource,
                _specimen,
                _inspection,
                this,
                device,
                this,
                ActivateModelSetupChanged,
                ShowCursorsAndLabels,
                GetChangeGroupScopeWrapper,
                _palettes,
                _businessPipelineConfigurator,
                _playbackCommandManager,
                _events,
                _emptyCyclePublisher,
                _zoomAvailabilityRules,
                $"DEVICE-{deviceIndex + 1}",
                this._devices,
                _probeNamesGenerator);
            newDevice.InitializeDeviceSetupToDefault(_defaultSetup);

            if (IsScanPlanApp())
            {
                newDevice.CreateGroupProbeAssemblySynchronizer();
            }

            return newDevice;
        }

        /// <summary>
        /// Readings settings are created first because calibration and the indication table both
        /// take them. The inspection then gets the groups of device 0.
        /// </summary>
        private void InitializeStuffDependingOnFirstDevice()
        {
            _readingsSettings = _firstDevice.CreateReadingsSettings(
                _readingSource,
                _isExecutingTests,
                _displaySettings,
                _percentageMode.PercentageModeProperty,
                _acquisitionController);

            _calibrationModel = _firstDevice.CreateCalibrationModel(
                this,
                _readingsSettings,
                _isExecutingTests,
                _displaySettings,
                _encoderPresets);

            _indicationTable = _firstDevice.CreateIndicationTable(_readingSource, _readingsSettings);

            _devices.InitializeMultiDeviceFormationNotifier();

            _inspection.SetGroups(_devices.InternalItems[0].InternalGroups);
        }

        /// <summary>
        /// Creates one model device per business device in index order, then builds the acquisition
        /// controller, percentage mode and layout selector from device 0. Requires at least one
        /// business device.
        /// </summary>
        private void InitializeDevices()
        {
            IReadOnlyList<Minoza.BusinessCore.IDevice> businessDevices = _businessCore.Devices.Items;
            for (int i = 0; i < businessDevices.Count; i++)
            {
                AddDevice(i);
            }

            _firstDevice = _devices.InternalItems[0];
            _acquisitionController = CreateAcquisitionController();
            _percentageMode = _firstDevice.CreatePercentageMode(_acquisitionController);
            _layoutSelector = _firstDevice.CreateLayoutSelector();
        }

        /// <summary>
        /// Uses the current device count as the index, so with two devices the new one wraps
        /// business device 2 and is named "DEVICE-3". The device is returned, not added to
        /// `_devices`.
        /// </summary>
        IInternalDevice IDeviceFactory.CreateDevice()
        {
            int deviceCount = _devices.Items.Count;
            return CreateDevice(deviceCount);
        }

        private void AddDevice(int deviceIndex)
        {
            IInternalDevice innerDevice = CreateDevice(deviceIndex);
            _devices.AddDevice(innerDevice);
        }

        /// <summary>
        /// Re-reads device 0 and disposes the objects built from the old first device, then
        /// rebuilds them in the constructor's order. Display settings, GPU model and file
        /// controller are kept and handed the new instances. Inspection groups and the playback
        /// command manager are reset to the new first device before readings, calibration and the
        /// indication table are recreated.
        /// </summary>
        public void UpdateFirstDevice()
        {
            _firstDevice = _devices.InternalItems[0];
            DisposeStuffDependingOnFirstDevice();

            _acquisitionController = CreateAcquisitionController();
            _percentageMode = _firstDevice.CreatePercentageMode(_acquisitionController);
            _layoutSelector = _firstDevice.CreateLayoutSelector();

            _displaySettings.UpdateGroupsDependentSettings(
                _percentageMode,
                _firstDevice.InternalGroups,
                _layoutSelector,
                _specimen);

            _modelGpu.UpdateDependencies(
                DisplaySettings.PercentageMode,
                _businessCore.Devices.Items[0]);

            _fileController.UpdateDependencies(
                _displaySettings,
                _acquisitionController,
                _firstDevice.Groups);

            _inspection.SetGroups(_firstDevice.InternalGroups);

            _firstDevice.InitializePlaybackCommandManager();
            InitializeStuffDependingOnFirstDevice();
        }

        /// <summary>
        /// Null-conditional calls let this run even when a field was never assigned.
        /// </summary>
        private void DisposeStuffDependingOnFirstDevice()
        {
            _acquisitionController?.Dispose();
            _percentageMode?.Dispose();
            _layoutSelector?.Dispose();
            _readingsSettings?.Dispose();
            _calibrationModel?.Dispose();
            _modelGpu?.Dispose();
            _indicationTable?.Dispose();
            _fileController?.Dispose();
        }

        #endregion

        /// <summary>
        /// Goes through the field, so after UpdateFirstDevice the status reaches the newly created
        /// acquisition controller.
        /// </summary>
        public void RaiseOverflowStatusChanged(OverflowStatus status, string source)
        {
            this._acquisitionController.RaiseOverflowStatusChanged(status, source);
        }
    }
}
