/*
 * Ties together the conventional, phased array and full matrix capture technologies, the
 * mechanical layer, the specimen and the list of context groups, and keeps them consistent with
 * one another. The constructor builds the shared factories and technologies in dependency order,
 * creates a single default phased array group, and then subscribes to probe-change events on the
 * connectors. ApplySetup tears down all groups and probes, reapplies each technology's setup and
 * recreates the groups, and ExtractSetup gathers the same pieces back into a DeviceSetup. Events
 * from groups, connectors and specimen changes flow back into law calculation, connector element
 * limits, raster availability and the setup-valid flag. OnStateChanged sets the mode flags that
 * later decide whether a specimen change clears groups and which TOFD calibrable is built.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Tofd;
using ITofdCalibrations = Minoza.BusinessCore.Calibration.Tofd.ITofdCalibrations;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Connector;
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.Validation;
using Minoza.Model.Probe;
using BaseUtil.Net.Data;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// The device passes itself into the technologies and the group list it creates as group
    /// updater, S-scan notifier, inspection type notifier and connector services, so those objects
    /// call back into this same instance.
    /// </summary>
    public sealed class Device : IDevice, IGroupsUpdater, ISscanFactorsChangedNotifier, IDisposable,
        IInspectionTypeChangeNotifier, IConnectorServices
    {
        #region Fields
        private readonly ISoftwareCapabilities _softwareCapabilities;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly DeviceInformation _deviceInformation;
        private readonly ContextGroupList _contextGroups;
        private readonly BusinessToDataComponentContextIdentifierConverter _contextIdConverter;
        /// <summary>
        /// Not readonly because InitializeContextGroupList either creates it or swaps its list, the
        /// constructor replaces it, and Dispose sets it to null.
        /// </summary>
        private BusinessToDataComponentRowIdentifierConverter _rowIdConverter;

        /// <summary>
        /// These non-readonly technology and factory fields are set to null in Dispose; any member
        /// called afterwards that dereferences them throws.
        /// </summary>
        private DefaultBeamGenerationParametersFactory _defaultBeamGenerationParametersFactory;
        private BeamPositioningFactory _beamPositioningFactory;
        private ConventionalTechnology _conventionalTechnology;
        private readonly PhasedArrayTechnology _phasedArrayTechnology;
        private readonly Mechanical.Mechanical _mechanical;
        private FullMatrixCaptureTechnology _fullMatrixCaptureTechnology;

        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// Replaced by ApplySetup and InternalSetSpecimen; the LineSegmentsFactory lambdas read
        /// this field on each call, so they see whichever specimen is current rather than the one
        /// passed to the constructor.
        /// </summary>
        private Specimen.Specimen _specimen;
        private readonly CalibrationService _calibrationProcess;
        private readonly ProbeAssemblyIdentifierGenerator _probeAssemblyIdentifierGenerator;
        private readonly MergedDataAreaAxis _mergedDataAreaAxis;
        /// <summary>
        /// Starts from the state given to the constructor, which is also handed to each technology;
        /// OnStateChanged assigns it last, after every sub-component has been told about the new
        /// state.
        /// </summary>
        private State _currentState;
        /// <summary>
        /// Set by OnStateChanged to true only for State.Acquisition; InternalSetSpecimen reads it
        /// to decide whether a specimen change removes all groups and probes.
        /// </summary>
        private bool _clearGroupsOnSpecimenChange;
        /// <summary>
        /// True only in State.Analysis; makes ApplySetup refresh each group's beam formation
        /// positioning provider and makes CreateTofdCalibrations build the analysis calibrable
        /// instead of the acquisition one.
        /// </summary>
        private bool _updateBeamPositioningProvider;
        /// <summary>
        /// While true, UpdateGroupAfterProbePositioningChanged returns at once; ApplySetup holds it
        /// for the whole group rebuild, and ConfigureConventionalLaws holds it while copying wedge
        /// angle and offset.
        /// </summary>
        private bool _ignoreProbePositioningEvents;
        private readonly RasterAvailabilityUpdater _rasterAvailabilityUpdater;
        private readonly IGroupsChangedNotifier _groupsChangedNotifier;
        /// <summary>
        /// Written only by UpdateSetupValidFlag; observers of this value learn whether every phased
        /// array or conventional group has contexts and a configured pulser probe.
        /// </summary>
        private readonly IObservableValue<bool> _isSetupValid;
        private readonly PhasedArrayConnectorService _phasedArrayConnectorService;

        /// <summary>
        /// Built from the device capabilities and handed to both the conventional and phased array
        /// technologies, so the two draw from one shared pool.
        /// </summary>
        internal readonly DeviceResourcePool ResourcePool;
        #endregion

        #region Events
        /// <summary>
        /// Raised through NotifyParameterAdjusted when reconfiguring a phased array group leaves it
        /// using fewer elements than before.
        /// </summary>
        public event ParameterAdjustedHandler ParameterAdjusted;
        #endregion

        #region Events Forwarding
        /// <summary>
        /// Handlers are attached to the full matrix capture technology object itself; the device
        /// keeps no list of them.
        /// </summary>
        public event InvalidTfmDelaysHandler InvalidTfmDelays
        {
            add { _fullMatrixCaptureTechnology.InvalidTfmDelays += value; }
            remove { _fullMatrixCaptureTechnology.InvalidTfmDelays -= value; }
        }
        #endregion

        #region ISscanFactorsChangedNotifier Members
        /// <summary>
        /// Raised by NotifySscanFactorsChanged, which the device exposes through
        /// ISscanFactorsChangedNotifier to the objects it created.
        /// </summary>
        public event Action<GroupIdentifier, float[]> SscanFactorsChanged;
        #endregion

        #region Properties
        public ulong ModuleId
        {
            get { return _deviceInformation.ModuleId; }
        }

        public ulong PlatformId
        {
            get { return _deviceInformation.PlatformId; }
        }

        public string SerialNumber
        {
            get { return _deviceInformation.SerialNumber; }
        }

        public bool AdjustToDeviceCapabilities
        {
            get { return _deviceCapabilities.AdjustToDeviceCapabilities; }
        }

        /// <summary>
        /// Settable after construction; several members use null-conditional calls on it while
        /// AttachGroup and DetachGroup dereference it directly.
        /// </summary>
        internal DataPipeline DataPipeline { get; set; }

        internal IDataPipelineScopeFactory DataPipelineScopeableFactory
        {
            // Dereferences DataPipeline, so the constructor assigns DataPipeline before any
            // factory or technology reads this property; a null pipeline makes this getter throw
            // NullReferenceException.
            get { return DataPipeline.StopStartScopeFactory; }
        }

        public IContextGroupList ContextGroups
        {
            get { return _contextGroups; }
        }

        public IConventionalTechnology ConventionalTechnology
        {
            get { return _conventionalTechnology; }
        }

        public IPhasedArrayTechnology PhasedArrayTechnology
        {
            get { return _phasedArrayTechnology; }
        }

        public IMechanical Mechanical
        {
            get { return _mechanical; }
        }

        public IFullMatrixCaptureTechnology FullMatrixCaptureTechnology
        {
            get { return _fullMatrixCaptureTechnology; }
        }

        public State CurrentState
        {
            get { return _currentState; }
        }

        public IReadOnlyDiscreteAxis MergedDataAreaAxis
        {
            get { return _mergedDataAreaAxis; }
        }

        ILateralWave IDevice.LateralWave
        {
            get { return LateralWave; }
        }

        /// <summary>
        /// Assigned once near the end of the constructor and set to null in Dispose; the explicit
        /// IDevice.LateralWave above exposes the same instance through the interface type.
        /// </summary>
        public LateralWave LateralWave { get; private set; }

        public IContextIdConverter ContextIdConverter
        {
            get { return _contextIdConverter; }
        }

        internal IRowIdConverter RowIdConverter
        {
            get { return _rowIdConverter; }
        }

        public ConfigurationParameter GroupConfigurationParameter { get; }

        public DeviceCapabilities DeviceCapabilities
        {
            get { return _deviceCapabilities; }
        }

        public DeviceInformation DeviceInformation
        {
            get { return _deviceInformation; }
        }

        /// <summary>
        /// When true, OnDataProgrammingChanged skips finalizing the full matrix capture groups even
        /// if such groups exist.
        /// </summary>
        internal bool IsCalibrating { get; set; }
        #endregion

        #region Constructors
        internal Device(DeviceParameters deviceParameters, ITfmCalculatorFactory tfmCalculatorFactory, State state,
            NotificationLock notificationLock, Specimen.Specimen specimen, IGroupsChangedNotifier groupsChangedNotifier,
            ISetupChangedEventRaiser setupChangedEventRaiser, ApplicationSequencesHelper applicationSequencesHelper,
            IInternalDataFileArea dataFileArea, DataPipeline dataPipeline, IRawCycleFile rawCycleFile,
            IObservableValue<bool> isSetupValid, IEncoding encoding, Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> getPatchPositionToDistanceConverter,
            BackupAndCompareGenerator backupAndCompareGenerator, ISoftwareCapabilities softwareCapabilities, IGroupQuantityAccessor groupQuantityAccessor)
        {
            // Several builders below read index 0 of the connector capability lists, so the
            // capabilities are expected to describe at least one conventional and one phased array
            // connector.
            DeviceCapabilities deviceCapabilities = deviceParameters.DeviceCapabilities;
            IReadOnlyList<DigitalInputConfig> digitalInputs = deviceParameters.DigitalInputs;

            DataPipeline = dataPipeline;
            _deviceInformation = deviceParameters.DeviceInformation;
            GroupConfigurationParameter = deviceParameters.ConfigurationParameters;

            _deviceCapabilities = deviceCapabilities;
            _currentState = state;
            _specimen = specimen;
            _groupsChangedNotifier = groupsChangedNotifier;
            _isSetupValid = isSetupValid;
            _softwareCapabilities = softwareCapabilities;

            // Created before the technologies because both conventional and phased array
            // technologies receive this pool.
            ResourcePool = new DeviceResourcePool(deviceCapabilities);
            _probeAssemblyIdentifierGenerator = new ProbeAssemblyIdentifierGenerator();

            _setupChangedEventRaiser = setupChangedEventRaiser;
            // Default beam parameters are taken from the first phased array connector's
            // capabilities, whichever technology later uses them.
            _defaultBeamGenerationParametersFactory = new DefaultBeamGenerationParametersFactory(
                GroupConfigurationParameter, notificationLock,
                deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0]);
            _beamPositioningFactory = new BeamPositioningFactory(deviceCapabilities);
            // Both arguments are lambdas so the factory reads _specimen and
            // _beamPositioningFactory when it needs them; Dispose nulls _beamPositioningFactory,
            // after which the lambda returns null.
            var lineSegmentsFactory = new LineSegmentsFactory(() => _specimen, () => _beamPositioningFactory);

            _mechanical = new Mechanical.Mechanical(digitalInputs);
            // LateralWave has not been assigned yet at this point, so the null check inside
            // SetRawCycleFile makes this call do nothing; the file reaches LateralWave through its
            // constructor further down.
            SetRawCycleFile(rawCycleFile);

            // Create the calibration process
            _calibrationProcess = new CalibrationService(this, _deviceCapabilities);

            // The group list receives AttachGroup, DetachGroup and ConfigureLawsForNewGroup as
            // callbacks, so adding or removing groups goes back through this device for event
            // wiring and law configuration; the inspection type is read lazily from the encoding.
            _contextGroups =
                new ContextGroupList(GroupConfigurationParameter, deviceCapabilities, AttachGroup, DetachGroup,
                    ConfigureLawsForNewGroup, DataPipelineScopeableFactory, backupAndCompareGenerator,
                    notificationLock, this, _calibrationProcess, softwareCapabilities, groupQuantityAccessor,
                    () => encoding.InspectionType.Value);
            _contextIdConverter = new BusinessToDataComponentContextIdentifierConverter(_contextGroups);

            // The conventional pulser builder uses the first conventional connector's frequency
            // range, while the receiver builder just below uses the first phased array connector's
            // range and is injected into the phased array builder.
            ConventionalEquipmentBuilderFactory conventionalPulserEquipmentBuilderFactory =
                ConventionalEquipmentBuilderFactory.Create(_mechanical,
                    deviceCapabilities.ConventionalCapabilities.ConventionalConnectorCapabilities[0]
                        .FrequencyCapabilities);
            ConventionalEquipmentBuilderFactory conventionalReceiverEquipmentBuilderFactory = ConventionalEquipmentBuilderFactory.Create(
                _mechanical,
                deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0]
                    .FrequencyCapabilities);
            PhasedArrayEquipmentBuilderFactory paEquipmentBuilderFactory = PhasedArrayEquipmentBuilderFactory.Create(
                _mechanical, conventionalReceiverEquipmentBuilderFactory,
                deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0]);
            // A single BeamGenerator is shared by the conventional and phased array technologies;
            // law calculation for both goes through _phasedArrayTechnology.BeamGenerator later in
            // this class.
            BeamGenerator beamGenerator = new BeamGenerator(deviceCapabilities, GroupConfigurationParameter);

            // The device is passed twice, once per interface role, and OnVelocityChanged is given
            // so a velocity change on a group reconfigures its laws here.
            _conventionalTechnology = new ConventionalTechnology(GroupConfigurationParameter, dataFileArea,
                DataPipelineScopeableFactory, _specimen, deviceCapabilities, _beamPositioningFactory,
                backupAndCompareGenerator, _setupChangedEventRaiser, _probeAssemblyIdentifierGenerator,
                _defaultBeamGenerationParametersFactory, _mechanical,
                conventionalPulserEquipmentBuilderFactory,
                notificationLock,
                ResourcePool,
                beamGenerator,
                _currentState,
                this, () => encoding.InspectionType.Value, OnVelocityChanged, this, lineSegmentsFactory);

            _phasedArrayTechnology = new PhasedArrayTechnology(GroupConfigurationParameter, dataFileArea,
                DataPipelineScopeableFactory, _specimen, deviceCapabilities, _beamPositioningFactory,
                backupAndCompareGenerator, _setupChangedEventRaiser, _probeAssemblyIdentifierGenerator,
                _defaultBeamGenerationParametersFactory, _mechanical, paEquipmentBuilderFactory, notificationLock,
                ResourcePool, beamGenerator, _currentState, this, () => encoding.InspectionType.Value, OnVelocityChanged,
                this, lineSegmentsFactory);

            // Built after the phased array technology because it takes that technology's
            // connectors and pulser voltage; the cast selects the interface's Connectors member.
            _fullMatrixCaptureTechnology = FullMatrixCapture.Fmc.FullMatrixCaptureTechnology.Factory.Create(GroupConfigurationParameter,
                dataFileArea, DataPipelineScopeableFactory, _specimen, deviceCapabilities, ((IPhasedArrayTechnology)_phasedArrayTechnology).Connectors,
                _setupChangedEventRaiser, notificationLock, _probeAssemblyIdentifierGenerator, tfmCalculatorFactory, _contextIdConverter,
                _currentState, applicationSequencesHelper, _phasedArrayTechnology.PulserVoltage);

            // The mechanical object was created before the technologies, so it is linked to them
            // only now that both exist.
            _mechanical.SetPhasedArrayTechnology(_phasedArrayTechnology);
            _mechanical.SetConventionalTechnology(_conventionalTechnology);
            // Initial plate flag is pushed without adjusting probe skew, since no probe has been
            // configured yet.
            SetSpecimenIsPlate(_specimen, adjustProbeSkew: false);
            _beamPositioningFactory.Initialize(encoding);

            // Subscribes to collection changes and links the list and technologies before any
            // group exists, so the first group created below already triggers the device's
            // handlers.
            InitializeContextGroupList();
            // OnContextGroupsCollectionChanged and AttachGroup dereference these two objects, so
            // both are created before InitializeContextGroups adds the first group.
            _rasterAvailabilityUpdater = new RasterAvailabilityUpdater(encoding, _contextGroups);
            _mergedDataAreaAxis = new MergedDataAreaAxis(dataFileArea, _contextGroups);
            InitializeContextGroups();
            GroupConfigurationParameter.DataProgramming.ActivateDataFrameHeader();

            // Replaces the row converter that InitializeContextGroupList created a few steps
            // earlier with a new one over the same group list.
            _rowIdConverter = new BusinessToDataComponentRowIdentifierConverter(_contextGroups);

            LateralWave = new LateralWave(rawCycleFile, _contextGroups,
                getPatchPositionToDistanceConverter, _contextIdConverter);
            _phasedArrayConnectorService = new PhasedArrayConnectorService(_phasedArrayTechnology, _contextGroups);

            // Done last so that every connector and conventional probe assembly exists; the
            // handlers reach groups, the full matrix capture technology and the setup-valid flag,
            // all of which are ready by now.
            RegisterToConnectorsEvents();
        }
        #endregion

        #region IDevice Members
        /// <summary>
        /// Returns null when groupId is beyond the group count or when the group is not a phased
        /// array or conventional group; for example, with two groups, groupId 2 yields null and
        /// groupId 1 yields that group's offsets.
        /// </summary>
        public IReadOnlyList<int> GetBeamScanOffsets(int groupId)
        {
            if (groupId >= _contextGroups.Count)
            {
                return null;
            }

            return (_contextGroups[groupId] as PhasedArrayConventionalContextGroup)?.GetBeamScanOffsets();
        }

        public LawFileValidator GetLawFileValidator()
        {
            // The validator is bounded by the device's maximum phased array receiver delay; a new
            // instance is returned on each call.
            return new LawFileValidator(DeviceCapabilities.PhasedArrayReceiverDelayMaximum);
        }

        #endregion

        #region Context Group List Management

        private void InitializeContextGroupList()
        {
            // Each collection change after this point runs OnContextGroupsCollectionChanged.
            _contextGroups.CollectionChanged += OnContextGroupsCollectionChanged;

            // On the first call the converter does not exist yet and is created; otherwise the
            // existing converter is pointed at the list so holders of the old reference keep
            // working.
            if (_rowIdConverter == null)
            {
                _rowIdConverter = new BusinessToDataComponentRowIdentifierConverter(_contextGroups);
            }
            else
            {
                _rowIdConverter.Swap(_contextGroups);
            }

            // The three technologies get the list first and then the list gets the technologies,
            // so each side can reach the other once this method returns.
            _phasedArrayTechnology.SetContextGroupList(_contextGroups);
            _conventionalTechnology.SetContextGroupList(_contextGroups);
            _fullMatrixCaptureTechnology.SetContextGroupList(_contextGroups, _rowIdConverter);

            _contextGroups.SetTechnologies(_phasedArrayTechnology, _conventionalTechnology,
                _fullMatrixCaptureTechnology);
        }

        private void OnContextGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The order runs validity flag, then default voltage, then external notification, then
            // raster availability; ManageDefaultConnectorSettings throws InvalidOperationException
            // if the groups now mix technologies the device cannot run together.
            UpdateSetupValidFlag();
            ManageDefaultConnectorSettings();
            _groupsChangedNotifier.OnGroupsChanged();
            _rasterAvailabilityUpdater.UpdateRasterInspectionTypeAvailability();
        }

        public bool HasTfmGroup()
        {
            // True as soon as one group of the full matrix capture technology exists anywhere in
            // the list.
            return _contextGroups.Any(g => g.GroupTechnology == Technology.FullMatrixCaptureUltrasound);
        }

        #endregion

        #region Default Connector Settings

        /// <summary>
        /// Manages default connector settings such as the new connector created.
        /// </summary>
        private void ManageDefaultConnectorSettings()
        {
            // Recomputed on every group collection change, so the fallback voltage tracks which
            // technologies currently have groups.
            _phasedArrayTechnology.SetConnectorFallBackDefaultVoltage(ObtainSuggestedDefaultVoltage());
        }

        /// <summary>
        /// Obtains the proper suggested default pulser voltage for a new connector
        /// depending on the mounted contexts and capabilities.
        /// Throws <exception cref="InvalidOperationException" /> exception:
        ///   The group collection contains contexts of a non-coexistant technology.
        /// </summary>
        /// <returns>
        /// The suggested default pulser voltage for a new connector.
        /// </returns>
        private double ObtainSuggestedDefaultVoltage()
        {
            // Fails before any voltage is chosen, so an incompatible mix of groups never yields a
            // fallback voltage.
            ValidateMultipleTechnologyCapability();

            var technologies = GetCurrentTechnologies().ToList();
            double voltageValue = 0;

            // Phased array groups take precedence over full matrix capture groups; with only
            // conventional groups, or no groups, the value stays 0 and is still passed through the
            // capability check.
            if (technologies.Contains(Technology.PhasedArrayUltrasound))
            {
                voltageValue = SuggestDefaultPhasedArrayVoltage();
            }
            else if (technologies.Contains(Technology.FullMatrixCaptureUltrasound))
            {
                voltageValue = SuggestDefaultTfmVoltage();
            }

            return ValidateWithCapabilities(voltageValue);
        }

        /// <summary>
        /// Returns the suggested default pulser voltage for new Phased Array connectors.
        /// </summary>
        /// <returns>
        /// The suggested default pulser voltage for new Phased Array connectors
        /// </returns>
        private static double SuggestDefaultPhasedArrayVoltage()
        {
            return SuggestDefaultVoltage("PhasedArrayDefaultVoltage");
        }

        /// <summary>
        /// Returns the suggested default pulser voltage for new Tfm connectors.
        /// </summary>
        /// <returns>
        /// The suggested default pulser voltage for new Tfm connectors
        /// </returns>
        private static double SuggestDefaultTfmVoltage()
        {
            return SuggestDefaultVoltage("FullMatrixCaptureDefaultVoltage");
        }

        /// <summary>
        /// Returns the suggested default pulser voltage for new context group.
        /// </summary>
        /// <param name="key">
        /// The key to be searched into the AppConfigFile.
        /// </param>
        /// <returns>
        /// The suggested default pulser voltage for new one.
        /// </returns>
        private static double SuggestDefaultVoltage(string key)
        {
            double voltageValue;

            // A missing key gives null and an unparsable value fails, and in both cases TryParse
            // leaves the out value at 0; parsing uses the current culture's number format.
            double.TryParse(ConfigurationManager.AppSettings[key], out voltageValue);
            return voltageValue;
        }

        /// <summary>
        /// Validates the pulser voltage againts the pulser voltages that the device supports. 
        /// </summary>
        /// <param name="voltageValue">
        /// The voltage that must be validated.
        /// </param>
        /// <returns>
        /// The proper vaue of pulser voltage according with all current conditions.
        /// </returns>
        private double ValidateWithCapabilities(double voltageValue)
        {
            // With capability adjustment off, the configured value is returned unchanged,
            // including 0 when no configuration was found.
            if (!_deviceCapabilities.PhasedArrayCapabilities.AdjustToDeviceCapabilities)
            {
                return voltageValue;
            }

            var voltages = _deviceCapabilities.PhasedArrayCapabilities.PulserVoltages.GetVoltages().ToList();

            // Match is by exact double equality; for example, with supported voltages 50 and 100,
            // a configured 80 returns 50, the lowest one, and a configured 100 stays 100. An empty
            // voltage list makes Min throw InvalidOperationException.
            if (!voltages.Contains(voltageValue))
            {
                return voltages.Min();
            }

            return voltageValue;
        }

        #endregion

        #region CalibrationService Handling

        /// <summary>
        ///   Get Calibration process service of the device.
        /// </summary>
        public CalibrationService CalibrationService
        {
            get { return _calibrationProcess; }
        }

        /// <summary>
        ///   Get Calibration process service of the device.
        /// </summary>
        ICalibrationService IDevice.CalibrationService
        {
            get { return CalibrationService; }
        }

        #endregion

        #region Phased Array Connector Handling

        private void RegisterToConnectorsEvents()
        {
            // Both handlers receive a probe assembly identifier and look it up again, so one
            // handler per kind serves every connector and conventional probe assembly.
            foreach (KeyValuePair<ConnectorIdentifier, PhasedArrayConnector> keyValue in _phasedArrayTechnology.Connectors)
            {
                keyValue.Value.ConfiguredProbeChanged += OnPhasedArrayConfiguredProbeChanged;
            }

            foreach (var keyValuePair in _conventionalTechnology.ProbeAssemblies)
            {
                keyValuePair.Value.ConfiguredProbeChanged += OnConventionalConfiguredProbeChanged;
            }
        }


        #endregion

        #region Context Group initialization

        private void InitializeContextGroups()
        {
            // Takes the first probe assembly of the first configurable phased array connector;
            // First throws InvalidOperationException if either collection is empty.
            IPhasedArrayProbeAssembly paPr =
                _phasedArrayTechnology.ConfigurableConnectors.First().PhasedArrayProbeAssemblies.First();

            // Creates group 0 as a phased array group on that probe assembly; the cast below
            // relies on this creation returning a PhasedArrayConventionalContextGroup.
            _contextGroups.InternalCreateContextGroup(0, paPr.Identifier, Technology.PhasedArrayUltrasound, true);

            PhasedArrayConventionalContextGroup paGroup =
                (PhasedArrayConventionalContextGroup)_contextGroups[0];
            SubscribeToPhasedArrayGroupEvents(paGroup);
            // DataPipeline may still be null here, so the subscription is skipped in that case.
            DataPipeline?.SubscribeToGroupChanges(paGroup);
        }

        #endregion

        #region Setup Management

        #region Validation

        /// <summary>
        /// Validates the setup either for validity with the measurement device
        /// and for data protection in case of storing measured red.
        /// </summary>
        /// <param name="setup">
        /// The setup which must be validated.
        /// </param>
        /// <param name="isLoadingData">
        /// True if data are loaded from file.
        /// </param>
        /// <returns>
        /// The hasbhset that contains all validation types.
        /// </returns>
        public HashSet<ValidationType> ValidateSetup(BusinessSetup setup, bool isLoadingData)
        {
            // The device passes its own software and device capabilities, so callers only supply
            // the setup and whether data is being loaded from file.
            return Setup.Validation.ValidateSetup(_softwareCapabilities, _deviceCapabilities, setup, isLoadingData);
        }

        #endregion

        #region Apply Setup

        /// <summary>
        ///   Applies the setup on the current device.
        /// </summary>
        /// <param name="setup">
        ///   <see cref="DeviceSetup" /> instance on which to apply.
        /// </param>
        /// <param name="inspectionType">
        /// The type of inspection of the current setup.
        /// </param>
        /// <param name="hasReceiverMap">
        /// For each connector id if the receiver is configured.
        /// </param>
        public void ApplySetup(DeviceSetup setup, InspectionType inspectionType, IReadOnlyDictionary<int, bool> hasReceiverMap)
        {
            // Reapplies the setup against the specimen already held by the device.
            ApplySetup(setup, _specimen, inspectionType, hasReceiverMap);
        }

        /// <summary>
        ///   Applies the setup on the current device.
        /// </summary>
        /// <param name="newSetup">
        ///   <see cref="DeviceSetup" /> instance on which to apply.
        /// </param>
        /// <param name="specimen">
        /// The specimen for which the setup applies.
        /// </param>
        /// <param name="inspectionType">
        /// The type of inspection of the current setup.
        /// </param>
        /// <param name="hasReceiverMap">
        /// For each connector id if the receiver is configured.
        /// </param>
        public void ApplySetup(DeviceSetup newSetup, Specimen.Specimen specimen, InspectionType inspectionType, IReadOnlyDictionary<int, bool> hasReceiverMap)
        {
            // The current zone update strategy is saved and replaced by a fixed-step,
            // no-programming strategy for the rebuild, then restored at the very end of this
            // method.
            ComputationZoneUpdateStrategy backupZoneUpdateStrategy = _fullMatrixCaptureTechnology.ComputationZoneUpdateStrategy.Value;
            _fullMatrixCaptureTechnology.ComputationZoneUpdateStrategy.Value = ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate;
            // Identifier generators restart before any probe assembly is rebuilt from the setup.
            _probeAssemblyIdentifierGenerator.ResetGenerators();
            // Probe positioning changes raised while probes and groups are rebuilt are ignored;
            // the groups are positioned explicitly further down.
            _ignoreProbePositioningEvents = true;

            using (StateConstraintUtility.DisableConstraintsScope(GroupConfigurationParameter))
            {
                // Groups go before probes because removing a probe with groups attached would
                // trigger group removal and reconfiguration through the probe-change handlers; the
                // specimen is then set without skew adjustment.
                RemoveAllGroups();
                ResetAllProbes();
                SetSpecimen(specimen);

                // Data programming and its cached A-scan range are reset so the output
                // configuration applied later starts from a clean state.
                GroupConfigurationParameter.DataProgramming.Reset();
                GroupConfigurationParameter.DataProgramming.Configuration.AScan.ClearProgrammedAScanRangeCache();

                // Conventional setup is applied before phased array, and both receive the receiver
                // map keyed by connector id.
                _conventionalTechnology.ApplySetup(newSetup.ConventionalTechnology, hasReceiverMap);
                _phasedArrayTechnology.ApplySetup(newSetup.PhasedArrayTechnology, hasReceiverMap);
                _mechanical.ClearDigitalInputs();
                SetSpecimenIsPlate(_specimen, false);

                // Full matrix capture setup is applied after the phased array connectors exist,
                // since that technology works on those connectors.
                _fullMatrixCaptureTechnology.ApplySetup(newSetup.FullMatrixCaptureTechnology);

                // Groups listed in ContextGroupSetups and the output setup are recreated only when
                // the setup holds no full matrix capture groups.
                if (newSetup.FullMatrixCaptureTechnology.ContextGroupSetups.Count == 0)
                {
                    using (_contextGroups.GetNotifyTechnologyGroupAdded())
                    {
                        foreach (ContextGroupSetup groupSetup in newSetup.ContextGroupSetups)
                        {
                            // Each group is rebuilt with the identifier, connector, technology and
                            // transceiver mode stored in its setup; the cast expects these
                            // technologies to produce a PhasedArrayConventionalContextGroup.
                            var group = (PhasedArrayConventionalContextGroup)
                                _contextGroups.InternalCreateContextGroup(
                                    groupSetup.ID,
                                    new ProbeAssemblyIdentifier(groupSetup.ConnectorIdentifier),
                                    groupSetup.GroupTechnology.Convert(),
                                    true, groupSetup.TransceiverMode.Convert(), true);

                            group.UpdateLegacyGroupType();

                            // suppress internal from groups to improve performance
                            UnsubscribeToPhasedArrayGroupEvents(group);
                            DataPipeline?.ClearGroupChangesSubscription(group);

                            // The emitter side (ofReceiver false) of the probe positioning is used
                            // to position the group's beams.
                            IProbePositioning probePositioning = GetProbePositioning(group.ProbeAssemblyIdentifier, false);
                            _beamPositioningFactory.UpdateGroup(group, probePositioning);
                            group.SetSpecimen(_specimen, false);

                            // Probe and element offsets are injected before group.ApplySetup so
                            // the setup is applied against beam parameters that already know their
                            // probe.
                            if (group.GroupTechnology == Technology.PhasedArrayUltrasound)
                            {
                                InjectConnectorAndProbeInPhasedArrayBeamParameters((PhasedArrayBeamGenerationParameters)group.BeamGenerationParameters,
                                    group.ProbeAssemblyIdentifier);
                            }
                            else if (group.GroupTechnology == Technology.ConventionalUltrasound)
                            {
                                InjectConnectorAndProbeInConventionalBeamParameters((ConventionalBeamGenerationParameters)group.BeamGenerationParameters,
                                    group.ProbeAssemblyIdentifier);
                            }
                            group.ApplySetup(groupSetup, inspectionType);
                            // Converter maps are refreshed after each group so each new group
                            // identifier is known before the next group is created.
                            _contextIdConverter.UpdateMap();
                            _rowIdConverter.UpdateMap();

                            // restore internal
                            SubscribeToPhasedArrayGroupEvents(group);
                            DataPipeline?.SubscribeToGroupChanges(group);
                        }
                    }

                    // (!) must be before UpdateBeamFormationPositioningProvider (!)
                    var groupIndexMap = GetLegacyGroupIndexMapForPhasedArrayGroups();
                    GroupConfigurationParameter.DataProgramming.Configuration.ApplyConfiguration(newSetup.OutputSetup, groupIndexMap);

                    // Every group is cast to PhasedArrayConventionalContextGroup here, which holds
                    // because this branch runs only when the setup has no full matrix capture
                    // groups.
                    ForceInitializeDefaultInterpolation();

                    // Only in Analysis mode, where the flag is true, do existing groups refresh
                    // their beam formation positioning provider.
                    if (_updateBeamPositioningProvider)
                    {
                        foreach (IContextGroup group in _contextGroups)
                        {
                            (group as PhasedArrayConventionalContextGroup)?.UpdateBeamFormationPositioningProvider();
                        }
                    }
                }

                // These run for every setup, including those with full matrix capture groups.
                _rasterAvailabilityUpdater.UpdateRasterInspectionTypeAvailability();
                UpdateAllConnectorElementOffsetLimits();
                SynchronizeParentsConnectors();

                // In Analysis, beam angles and gate synchronization sources are programmed from
                // the rebuilt groups rather than from live hardware.
                if (_currentState == State.Analysis)
                {
                    SetOfflineContextsBeamAngles(GroupConfigurationParameter);
                    SetOfflineGateSynchronizationSources(GroupConfigurationParameter);
                }

                GroupConfigurationParameter.DataProgramming.ActivateDataFrameHeader();

                // Pulser voltages are sent last, after every connector and group has been rebuilt.
                ProgramPulserVoltages();
            }
            // Cleared outside the constraints scope; only afterwards are TFM computation zones
            // allowed to raise GUI events and the saved zone update strategy restored.
            _ignoreProbePositioningEvents = false;
            foreach (IContextGroup tfmGroup in _contextGroups.GetByGroupTechnology(Technology.FullMatrixCaptureUltrasound))
            {
                ((TotalFocusingMethodContextGroup)tfmGroup).ComputationZone.EnableInternalEventsForGUI();
            }
            _fullMatrixCaptureTechnology.ComputationZoneUpdateStrategy.Value = backupZoneUpdateStrategy;
        }

        /// <summary>
        /// Get Probe positioning matched to a given wedge offset
        /// </summary>
        /// <param name="probeAssemblyIdentifier">
        /// probeAssemblyIdentifier of a group or a connector
        /// </param>
        /// <param name="ofReceiver">
        /// selects the positionning (emitter or receiver) if the positionning corresponds to a group
        /// </param>
        /// <returns>
        /// The relevent probe positioning 
        /// </returns>
        private IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool ofReceiver)
        {
            // Null identifier yields null; otherwise the phased array technology is asked first
            // and the conventional technology only when that finds nothing, so null means neither
            // knows the identifier.
            if (probeAssemblyIdentifier == null)
            {
                return null;
            }

            IProbePositioning probePositioning = _phasedArrayTechnology.GetProbePositioning(probeAssemblyIdentifier, ofReceiver);

            if (probePositioning == null)
            {
                probePositioning = _conventionalTechnology.GetProbePositioning(probeAssemblyIdentifier, ofReceiver);
            }

            return probePositioning;
        }


        private void SynchronizeParentsConnectors()
        {
            // Every phased array probe assembly already present in the programmed connectors is
            // given the first phased array connector as parent; ToList()[0] throws
            // ArgumentOutOfRangeException if there are no connectors.
            var connectors = GroupConfigurationParameter.DataProgramming.GetConnectors();
            ConnectorIdentifier connectorId = _phasedArrayTechnology.Connectors.ToList()[0].Value.Identifier;

            foreach (ProbeAssemblyIdentifier probeAssemblyId in _phasedArrayTechnology.GetAllConnectorIdentifiers())
            {
                if (connectors.ContainsKey(probeAssemblyId))
                {
                    connectors[probeAssemblyId].ParentConnector = connectorId;
                }
            }
        }

        public void SetOfflineContextsBeamAngles(IConfigurationParameter configurationParameters)
        {
            // Only phased array and conventional groups are programmed; each context's refracted
            // angle is stored under its group and context identifiers.
            foreach (IContextGroup paGroup in ContextGroups)
            {
                if (paGroup is PhasedArrayConventionalContextGroup group)
                {
                    foreach (IContext context in group.Contexts)
                    {
                        configurationParameters.DataProgramming.SetBeamAngle(group.GroupIdentifier, context.ID, context.BeamPositioning.RefractedAngle);
                    }
                }
            }
        }

        /// <summary>
        /// Force the initialization of all interpolations.
        /// This is required for the auto C-Scan gates feature.
        /// This feature only works in edit mode, not in offline mode.
        /// </summary>
        private void ForceInitializeDefaultInterpolation()
        {
            var groups = ContextGroups.Cast<PhasedArrayConventionalContextGroup>().ToList();

            foreach (PhasedArrayConventionalContextGroup group in groups)
            {
                group.InitializeDefaultInterpolation();
            }
        }

        #endregion


        /// <summary>
        /// Groups in the backup that no longer exist, or are not phased array or conventional
        /// groups, are skipped.
        /// </summary>
        public void CompareSetupAndRaise(DeviceSetup backup)
        {
            foreach (var groupSetup in backup.ContextGroupSetups)
            {
                if (_contextGroups.TryGetContextGroup(groupSetup.ID, out PhasedArrayConventionalContextGroup group))
                {
                    group.CompareSetupAndRaise(groupSetup);
                }
            }
        }

        #region Extract Setup

        /// <summary>
        ///   Extracts the setup of the current device.
        /// </summary>
        /// <param name="groupToUpdateOnly">
        ///   Optional groupId if only one group should be extracted,
        /// if omitted or null all groups are extracted.
        /// </param>
        /// <returns>
        ///   A <see cref="DeviceSetup" />.
        /// </returns>
        public DeviceSetup ExtractSetup(uint? groupToUpdateOnly = null)
        {
            // Fails before the pipeline is touched; the using block stops the pipeline for the
            // extraction and restarts it on exit, and a null DataPipeline gives a null scope that
            // using accepts.
            ValidateMultipleTechnologyCapability();
            using (DataPipeline?.GetScopeStopStarter())
            {
                return InternalExtractSetup(groupToUpdateOnly);
            }
        }

        /// <summary>
        /// Synchronous called version of extract setup.
        /// </summary>
        /// <param name="groupToUpdateOnly">
        /// Optional groupId if only one group should be extracted,
        /// if omitted or null all groups are extracted.
        /// </param>
        /// <returns>
        /// The corresponding <see cref="DeviceSetup"/>.
        /// </returns>
        private DeviceSetup InternalExtractSetup(uint? groupToUpdateOnly = null)
        {
            // Technology setups are always extracted in full, whatever groupToUpdateOnly says.
            DeviceSetup setup = new DeviceSetup
            {
                ConventionalTechnology = _conventionalTechnology.ExtractSetup(),
                PhasedArrayTechnology = _phasedArrayTechnology.ExtractSetup(),
                FullMatrixCaptureTechnology = _fullMatrixCaptureTechnology.ExtractSetup()
            };

            // Only phased array and conventional groups are written to ContextGroupSetups; TFM
            // groups live in the full matrix capture setup. For example, groupToUpdateOnly 3
            // yields only the group with ID 3, or no group setups if none matches.
            IEnumerable<PhasedArrayConventionalContextGroup> groups = _contextGroups.FilterByType<PhasedArrayConventionalContextGroup>();

            groups = groupToUpdateOnly != null ? groups.Where(g => g.ID == groupToUpdateOnly.Value) : groups;

            foreach (PhasedArrayConventionalContextGroup group in groups)
            {
                setup.ContextGroupSetups.Add(group.ExtractSetup());
                setup.OutputSetup.ContextGroupOutputSetups.Add(group.ExtractOutputSetup());
            }
            

            return setup;
        }

        #endregion
        #endregion

        #region Probes handling

        #region Try Get Probe Assembly
        /// <summary>
        /// Tries to get the assembly of probes associated to the specified group.
        /// </summary>
        /// <param name="contextGroup">
        /// The group associated to the requested probe assembly.
        /// </param>
        /// <param name="conventionalProbeAssembly">
        /// The probe assembly corrisponding the group.
        /// </param>
        /// <returns>
        /// True if a probe assembly was found, otherwise false.
        /// </returns>
        public bool TryGetProbeAssembly(IContextGroup contextGroup, out IConventionalProbeAssembly conventionalProbeAssembly)
        {
            // Only conventional groups have a conventional probe assembly; the group's connector
            // technology decides whether the conventional or phased array technology resolves it.
            if (contextGroup == null || contextGroup.GroupTechnology != Technology.ConventionalUltrasound)
            {
                conventionalProbeAssembly = null;
                return false;
            }

            if (contextGroup.ConnectorTechnology == Technology.ConventionalUltrasound)
            {
                return ConventionalTechnology.TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out conventionalProbeAssembly);
            }

            if (contextGroup.ConnectorTechnology == Technology.PhasedArrayUltrasound)
            {
                return PhasedArrayTechnology.TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out conventionalProbeAssembly);
            }

            conventionalProbeAssembly = null;
            return false;
        }

        /// <summary>
        /// Tries to get the assembly of probes associated to the specified group
        /// </summary>
        /// <param name="contextGroup">
        /// The group associated to the requested probe assembly
        /// </param>
        /// <param name="phasedArrayProbeAssembly">
        /// The probe assembly corrisponding the group.
        /// </param>
        /// <returns>
        /// True if a probe assembly was found, otherwise false.
        /// </returns>
        public bool TryGetProbeAssembly(IContextGroup contextGroup, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly)
        {
            // No null check on contextGroup, so a null argument throws NullReferenceException when
            // reading its identifier.
            return PhasedArrayTechnology.TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out phasedArrayProbeAssembly);
        }

        /// <summary>
        /// Try to get a Phased Array probe assembly from its identifier.
        /// </summary>
        /// <param name="identifier">Identifier of a probe assembly.</param>
        /// <param name="phasedArrayProbeAssembly">The probe assembly which matches the identifier.</param>
        /// <returns>True if probe assembly is found.</returns>
        public bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly)
        {
            return PhasedArrayTechnology.TryGetProbeAssembly(identifier, out phasedArrayProbeAssembly);
        }

        /// <summary>
        /// Try to get a Conventional probe assembly from its identifier.
        /// </summary>
        /// <param name="identifier">Identifier of a probe assembly.</param>
        /// <param name="conventionalProbeAssembly">The probe assembly which matches the identifier.</param>
        /// <returns>True if probe assembly is found.</returns>
        public bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly conventionalProbeAssembly)
        {
            // The conventional technology is searched first, then conventional assemblies hosted
            // on phased array connectors.
            if (ConventionalTechnology.TryGetProbeAssembly(identifier, out conventionalProbeAssembly))
            {
                return true;
            }

            return PhasedArrayTechnology.TryGetProbeAssembly(identifier, out conventionalProbeAssembly);
        }
        #endregion

        private IConventionalProbeAssemblyParameters FindAssemblyRelatedToGroup(IContextGroup group)
        {
            return _mechanical.FindConventionalProbeAssemblyRelatedToGroup(group);
        }
        #endregion

        #region TOFD
        public ITofdCalibrations CreateTofdCalibrations(IPhasedArrayConventionalContextGroup targetGroup, ITofdCalibrationReporter reporter)
        {
            // The TOFD probe assembly is found through the mechanical layer from the group, not
            // through the probe lookups in this class.
            IConventionalProbeAssemblyParameters tofdProbeAssembly = FindAssemblyRelatedToGroup(
                targetGroup);

            TofdCalibrationValidator tofdCalibrationValidator = new TofdCalibrationValidator(targetGroup, tofdProbeAssembly);
            PhasedArrayConventionalContextGroup paUtGroup = targetGroup as PhasedArrayConventionalContextGroup;
            ITofdCalibrable calibrable;
            // In Analysis the calibrable works on the group and data programming; otherwise the
            // acquisition calibrable is used. The analysis one needs a
            // PhasedArrayConventionalContextGroup, and paUtGroup is null if the target is only the
            // interface.
            if (_updateBeamPositioningProvider)
            {
                calibrable = new AnalysisTofdCalibrable(paUtGroup, tofdProbeAssembly, GroupConfigurationParameter.DataProgramming, _deviceCapabilities, new UtPaGroupNotifier(paUtGroup));
            }
            else
            {
                calibrable = new AcquisitionTofdCalibrable(targetGroup, tofdProbeAssembly);
            }

            // For concrete phased array groups the reporter is wrapped so results also reach the
            // group's internal calibration state.
            ITofdCalibrationReporter validatedReporter = paUtGroup != null ? new TofdCalibrationReporterComposite(reporter, paUtGroup.CalibrationStateInternal) : reporter;

            // Uses the group's total velocity, the first context's beam delay and the probe center
            // separation converted to meters; First throws if the group has no contexts.
            return new PlateTofdCalibrations(calibrable, targetGroup.Velocity.TotalVelocity.Value, targetGroup.Contexts.First().BeamDelay,
                tofdProbeAssembly.ProbeCenterSeparation.ValueIn(UnitType.Meter), tofdCalibrationValidator, validatedReporter);
        }
        #endregion

        #region ContextGroup Events

        /// <summary>
        /// Phased array groups get device event subscriptions and pipeline subscription, TFM groups
        /// only the pipeline one; any other type throws before the merged data area axis sees the
        /// group.
        /// </summary>
        internal void AttachGroup(IContextGroup group)
        {
            if (group is PhasedArrayConventionalContextGroup group1)
            {
                SubscribeToPhasedArrayGroupEvents(group1);
                DataPipeline.SubscribeToGroupChanges(group1);
            }
            else if (group is TotalFocusingMethodContextGroup group2)
            {
                DataPipeline.SubscribeToTotalFocusingMethodContextGroupChanges(@group2);
            }
            else
            {
                throw new ArgumentException("Group type " + group.GetType().Name + " not supported");
            }

            _mergedDataAreaAxis.AttachGroup(group);
        }

        internal void DetachGroup(IContextGroup group)
        {
            // Detach runs in the reverse order of AttachGroup: the merged axis releases the group
            // first, then subscriptions are removed.
            _mergedDataAreaAxis.DetachGroup(group);

            if (group is PhasedArrayConventionalContextGroup group1)
            {
                UnsubscribeToPhasedArrayGroupEvents(group1);
                DataPipeline.ClearGroupChangesSubscription(group1);
            }
            else if (group is TotalFocusingMethodContextGroup group2)
            {
                _fullMatrixCaptureTechnology.DetachGroup(group2);
                DataPipeline.ClearTotalFocusingMethodContextGroupChangesSubscription(group2);
            }
            else
            {
                throw new ArgumentException("Group type " + group.GetType().Name + " not supported");
            }
        }

        #endregion

        #region Calibration Specific Methods

        /// <summary>
        /// Used in calibration mode to verify if the new setup do not compromise the calibration.
        /// Verify that the gates and the ascan are verified.
        /// </summary>
        /// <param name="setup">New setup that will be applied</param>
        public void VerifyAdjustmentsInCalibrationState(DeviceSetup setup)
        {
            // Each group in the setup must already exist as a phased array or conventional group;
            // then pulser polarity changes are checked.
            foreach (ContextGroupSetup groupSetup in setup.ContextGroupSetups)
            {
                _contextGroups.GetContextGroupWithType<PhasedArrayConventionalContextGroup>(groupSetup.ID).VerifyAdjustmentsInCalibrationState(groupSetup);
            }

            VerifyPulserPolarityAdjustmentsInCalibrationState(setup.PhasedArrayTechnology);
        }

        private void VerifyPulserPolarityAdjustmentsInCalibrationState(PhasedArrayTechnologySetup setup)
        {
            foreach (PhasedArrayConnectorSetup connectorSetup in setup.Connectors)
            {
                foreach (PhasedArrayProbeAssemblySetup probeAssemblySetup in connectorSetup.PhasedArrayProbeAssemblySetups)
                {
                    IPhasedArrayProbeAssembly probeAssembly;
                    if (TryGetProbeAssembly(new ProbeAssemblyIdentifier(probeAssemblySetup.Identifier), out probeAssembly))
                    {
                        // A polarity that differs from the setup invalidates sensitivity, TCG, DGS
                        // and DAC calibrations on every phased array or conventional group using
                        // this probe assembly.
                        if (probeAssembly.PulserPolarity.Value != connectorSetup.PulserPolarity.Convert())
                        {
                            foreach (var utGroup in _contextGroups.GetPaUtGroupByConnector(probeAssembly.Identifier))
                            {
                                ICalibrationState calibrationState = utGroup.CalibrationState;
                                calibrationState.ClearSensitivityCalibration();
                                calibrationState.ClearTimeCorrectedGainCalibration();
                                calibrationState.ClearDistanceGainSizingCalibration();
                                calibrationState.ClearDistanceAttenuationCorrectionCalibration();
                            }
                        }

                        
                    }
                }
            }
        }

        #endregion

        #region Context Groups Configuration

        private void OnVelocityChanged(PhasedArrayConventionalContextGroup group)
        {
            // Velocity changes recalculate and reprogram the group's laws through the same path
            // used after specimen changes.
            UpdatePhasedArrayGroupConfiguration(group);
        }

        /// <summary>
        /// Responds to a change of the beam generation parameters.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">
        /// The identifier of the affected connector.
        /// </param>
        private void OnBeamGenerationParametersChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Element limits are recomputed before raster availability, which depends on the
            // resulting beams.
            UpdateConnectorLimitsAccordingToBeams(probeAssemblyIdentifier);
            _rasterAvailabilityUpdater.UpdateRasterInspectionTypeAvailability();
        }

        private void OnScanOffsetChanged()
        {
            _rasterAvailabilityUpdater.UpdateRasterInspectionTypeAvailability();
        }

        /// <summary>
        /// Update limits for first element and last element on the specified connector.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">
        /// The identifier of the affected connector.
        /// </param>
        private void UpdateConnectorLimitsAccordingToBeams(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IPhasedArrayProbeAssembly probeAssembly;
            // Identifiers that are not phased array probe assemblies are ignored.
            if (!_phasedArrayTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                return;
            }

            // The limit is the greatest last used element across all groups, not only those on
            // this connector, and is the same value for every connector updated.
            int lastElementUsedAllowedByContextGroups = _contextGroups.FindGreatestLastUsedElement();

            probeAssembly.UpdateElementOffsetLimits(lastElementUsedAllowedByContextGroups);
        }

        private void UpdateAllConnectorElementOffsetLimits()
        {
            // Each distinct connector used by a group is updated once.
            foreach (ProbeAssemblyIdentifier connectorId in _contextGroups.Select(g => g.ProbeAssemblyIdentifier).Distinct())
            {
                UpdateConnectorLimitsAccordingToBeams(connectorId);
            }
        }

        #endregion

        public void OnDataProgrammingChanged(State targetState)
        {
            // Guards against the call arriving before the group list exists.
            if (_contextGroups == null)
            {
                return;
            }

            // Outside Analysis, delays and aperture are ignored during finalization, and the
            // computation zone is updated only in Setup; for example, Acquisition finalizes with
            // ignore true and update false.
            if (_contextGroups.Any(g => g.GroupTechnology == Technology.FullMatrixCaptureUltrasound) && !IsCalibrating)
            {
                bool ignoreDelaysAndAperture = targetState != State.Analysis;
                bool shouldUpdateComputationZone = targetState == State.Setup;
                _fullMatrixCaptureTechnology.FinalizeContextGroupsUpdate(ignoreDelaysAndAperture, shouldUpdateComputationZone);
            }

            // Every phased array or conventional group is then forced to notify the pipeline,
            // whether or not TFM groups were finalized.
            foreach (IContextGroup group in ContextGroups)
            {
                (group as IPhasedArrayConventionalContextGroup)?.ForceNotifyPipelineConfigurationChanged();
            }
        }

        /// <summary>
        /// Notify Contexts of the new state
        /// </summary>
        /// <param name="newState">The new state of the Contexts</param>
        public void OnStateChanged(State newState)
        {
            if (_contextGroups == null)
            {
                return;
            }

            // The two mode flags are computed from the new state before sub-components are
            // notified; _currentState changes last, so during these calls it still holds the
            // previous state.
            _updateBeamPositioningProvider = newState == State.Analysis;

            bool clearGroupsOnSpecimenChange = newState == State.Acquisition;
            _clearGroupsOnSpecimenChange = clearGroupsOnSpecimenChange;
            _mechanical.SetMustUpdateGroupOnPcsChanges(clearGroupsOnSpecimenChange);
            _defaultBeamGenerationParametersFactory.OnStateChanged(newState);
            _phasedArrayTechnology.OnStateChanged(newState);
            _fullMatrixCaptureTechnology.OnStateChanged(newState);
            _conventionalTechnology.OnStateChanged(newState);
            _contextGroups.OnStateChanged(newState);
            _currentState = newState;
        }

        public void Dispose()
        {
            // Factory, connector service and converters are disposed before the fields are
            // cleared; the phased array technology and mechanical objects are left in place.
            _defaultBeamGenerationParametersFactory.Dispose();
            _phasedArrayConnectorService.Dispose();
            _contextIdConverter?.Dispose();
            _rowIdConverter?.Dispose();
            _rowIdConverter = null;
            _defaultBeamGenerationParametersFactory = null;
            _beamPositioningFactory = null;
            _conventionalTechnology?.Dispose();
            _conventionalTechnology = null;
            _fullMatrixCaptureTechnology = null;
            LateralWave = null;
        }

        #region Connector Phased Array Events

        private void OnConventionalConfiguredProbeChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IConventionalProbeAssembly probeAssembly;
            // Identifiers not known as a conventional assembly in either technology are ignored.
            if (!TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                return;
            }

            IConventionalProbe conventionalProbePulser = probeAssembly.ConfiguredProbePulser.Value;

            // Removing the pulser probe removes every group on the connector; ToList copies the
            // groups first because removal changes the collection being enumerated.
            if (conventionalProbePulser == null)
            {
                foreach (var group in _contextGroups.GetByConnector(probeAssemblyIdentifier).ToList())
                {
                    _contextGroups.InternalRemoveGroup(group.ID);
                }
            }
            else
            {
                foreach (IPhasedArrayConventionalContextGroup utGroup in _contextGroups.GetByConnector(probeAssemblyIdentifier))
                {
                    // Existing groups adopt the new probe and take wedge angle and offset from it.
                    ConfigureConventionalLaws(utGroup, conventionalProbePulser, true);
                }
            }

            UpdateSetupValidFlag();
        }

        private void ConfigureConventionalLaws(IPhasedArrayConventionalContextGroup group, IConventionalProbe probe, bool adjustOffsetsFromProbe)
        {
            if (probe == null)
            {
                // Callers check the pulser for null before calling, so a null probe here is
                // reported as an argument error.
                throw new ArgumentNullException(nameof(probe));
            }

            IConventionalBeamGenerationParameters beamParameters = (IConventionalBeamGenerationParameters)group.BeamGenerationParameters;
            beamParameters.Probe = probe;

            // The wedge delay (one way, in seconds) is converted to microseconds and doubled for the
            // round trip, e.g. a 5 µs wedge gives a beam delay of 10 µs.
            group.Contexts.First().BeamDelay = probe.Wedge.Delay.Convert(UnitType.Second, UnitType.Microsecond) * 2;

            if (adjustOffsetsFromProbe)
            {
                // Mask changes on RefractedAngle and ReferencePoint setters as they come from Probe throw notifyAndApply.
                _ignoreProbePositioningEvents = true;
                beamParameters.RefractedAngle.Value = probe.Wedge.Angle;
                beamParameters.ReferencePoint = probe.Wedge.Offset.Primary;
                _ignoreProbePositioningEvents = false;
            }

            // Calculate and Configure run back to back; errors returned by Calculate are not
            // inspected in this path.
            _phasedArrayTechnology.BeamGenerator.Calculate(beamParameters);
            _phasedArrayTechnology.BeamGenerator.Configure(beamParameters, group);
        }

        private void OnPhasedArrayConfiguredProbeChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IPhasedArrayProbeAssembly probeAssembly;
            // Identifiers that are not phased array probe assemblies are handed to the
            // conventional handler, which also covers conventional assemblies hosted on phased
            // array connectors.
            if (!_phasedArrayTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                OnConventionalConfiguredProbeChanged(probeAssemblyIdentifier);
                return;
            }

            IPhasedArrayProbe paProbePulser = probeAssembly.ConfiguredProbePulser.Value;

            if (paProbePulser == null)
            {
                foreach (var group in _contextGroups.GetByConnector(probeAssemblyIdentifier).ToList())
                {
                    _contextGroups.InternalRemoveGroup(group.ID);
                }
            }
            else
            {
                ProbeConfigurationType pct = paProbePulser.ProbeConfigurationType;
                // Only the two dual linear configurations count as dual; the flag selects the
                // default wave type for each group.
                bool isDualProbe = pct == ProbeConfigurationType.DualLinearArray || pct == ProbeConfigurationType.DualLinearCorrosion;

                // ToList copies the matching groups before the loop, since reconfiguring laws can
                // raise events that touch the group list.
                foreach (IPhasedArrayConventionalContextGroup utPaGroup in _contextGroups.FilterByType<IPhasedArrayConventionalContextGroup>().Where(g => g.ProbeAssemblyIdentifier.Equals(probeAssemblyIdentifier)).ToList())
                {
                    SetAllGatesSoundPath(utPaGroup);
                    utPaGroup.SetDefaultWaveType(isDualProbe, false);

                    ConfigurePhasedArrayLaws(utPaGroup, paProbePulser, probeAssembly.ProbePositioningPulser, probeAssembly.IsReceiverConfigured);
                }
            }

            // The full matrix capture technology is told about both probe removal and probe change
            // on this assembly, after phased array groups have been handled.
            _fullMatrixCaptureTechnology?.OnConfiguredProbeChanged(probeAssemblyIdentifier);
            UpdateSetupValidFlag();
        }

        private void ConfigurePhasedArrayLaws(IPhasedArrayConventionalContextGroup contextGroup, IPhasedArrayProbe probePulser,
            IProbePositioning probePositioningPulser, bool hasReceiver)
        {
            if (probePulser == null)
            {
                throw new ArgumentNullException(nameof(probePulser));
            }

            // The last used element is read before any change so ValidateLastElementUsedAdjustment
            // can compare against it; groups without an available generator return silently.
            int lastElementUsedBefore = contextGroup.GetLastElementUsed();
            if (!contextGroup.IsGeneratorAvailable.Value)
            {
                return;
            }

            var beamParameters = contextGroup.BeamGenerationParameters as IPhasedArrayBeamGenerationParameters;

            if (beamParameters == null)
            {
                throw new NotSupportedException("Unsupported BeamGenerationParameters type :" + contextGroup.BeamGenerationParameters.GetType().Name);
            }

            beamParameters.Probe = probePulser;
            beamParameters.ProbePositioning = probePositioningPulser;
            beamParameters.HasReceiver = hasReceiver;

            // If calculation reports errors, the group keeps its errors and no adjustment
            // notification is raised.
            var errors = CalculateAndConfigureLaws(beamParameters, contextGroup);
            if (errors.Count > 0)
            {
                return;
            }

            ValidateLastElementUsedAdjustment(lastElementUsedBefore, contextGroup);
        }

        private void ConfigureLawsForNewGroup(IContextGroup group)
        {
            // New groups always take wedge angle and offset from the conventional probe when one
            // is configured.
            ConfigureLawsIfProbeConfigured(group, true);
        }

        /// <summary>
        /// Configures the beam generation parameters only if a probe is configured.
        /// </summary>
        /// <param name="group">
        /// The group to configure.
        /// </param>
        /// <param name="adjustConventionalOffsets">
        /// States if the reference point should be consistent with the probe.
        /// </param>
        private void ConfigureLawsIfProbeConfigured(IContextGroup group, bool adjustConventionalOffsets)
        {
            if (group.ConnectorTechnology == Technology.PhasedArrayUltrasound)
            {
                if (group is IPhasedArrayConventionalContextGroup paUtGroup)
                {
                    // Phased Array connector case.
                    IPhasedArrayProbeAssembly paProbeAssembly;
                    // A phased array connector can carry either a phased array assembly or a
                    // conventional one; if it is not the former, the conventional lookup on the
                    // same technology is tried.
                    if (_phasedArrayTechnology.TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out paProbeAssembly))
                    {
                        IPhasedArrayProbe paProbePulser = paProbeAssembly.ConfiguredProbePulser.Value;
                        if (paProbePulser != null)
                        {
                            ConfigurePhasedArrayLaws(paUtGroup, paProbePulser, paProbeAssembly.ProbePositioningPulser, paProbeAssembly.IsReceiverConfigured);
                            ManageDualProbeDefaultValue(paProbeAssembly, paUtGroup);
                        }
                    }
                    else // Conventional connector case. (It's Dual)
                    {
                        IConventionalProbeAssembly probeAssembly;
                        if (_phasedArrayTechnology.TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out probeAssembly))
                        {
                            IConventionalProbe conventionalProbePulser = probeAssembly.ConfiguredProbePulser.Value;
                            if (conventionalProbePulser != null)
                            {
                                ConfigureConventionalLaws(paUtGroup, conventionalProbePulser, adjustConventionalOffsets);
                            }
                        }
                    }
                }
            }
            else if (group.ConnectorTechnology == Technology.ConventionalUltrasound)
            {
                // Conventional connector case.
                IConventionalProbeAssembly probeAssembly;
                if (_conventionalTechnology.TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out probeAssembly))
                {
                    IConventionalProbe conventionalProbePulser = probeAssembly.ConfiguredProbePulser.Value;
                    if (conventionalProbePulser != null)
                    {
                        // The cast assumes groups on conventional connectors implement
                        // IPhasedArrayConventionalContextGroup.
                        ConfigureConventionalLaws((IPhasedArrayConventionalContextGroup)group, conventionalProbePulser, adjustConventionalOffsets);
                    }
                }
            }
            else
            {
                throw new NotSupportedException("Unexpected connector technology: " + group.ConnectorTechnology.ToString());
            }
        }

        private static void ManageDualProbeDefaultValue(IPhasedArrayProbeAssembly paProbeAssembly, IPhasedArrayConventionalContextGroup utPaGroup)
        {
            // Only dual pulser probes force sound path gates; other probe types leave gate
            // configuration unchanged.
            if (paProbeAssembly.ConfiguredProbePulser.Value.ProbeType == ProbeType.Dual)
            {
                SetAllGatesSoundPath(utPaGroup);
            }
        }

        private static void SetAllGatesSoundPath(IPhasedArrayConventionalContextGroup utPaGroup)
        {
            // Gates 1, 2 and 0 are switched to sound path, so the group must have at least three
            // gates.
            utPaGroup.Gates[1].ConfigurationType.Value = GateConfigurationType.SoundPath;
            utPaGroup.Gates[2].ConfigurationType.Value = GateConfigurationType.SoundPath;
            utPaGroup.Gates[0].ConfigurationType.Value = GateConfigurationType.SoundPath;
        }

        private void NotifyParameterAdjusted(IEnumerable<AdjustmentType> adjustments)
        {
            ParameterAdjusted?.Invoke(adjustments);
        }

        private void ValidateLastElementUsedAdjustment(int elementAllowedByGroup, IPhasedArrayConventionalContextGroup contextGroup)
        {
            // A drop such as 64 before and 32 after raises ParameterAdjusted with
            // ContextLastElementUsed; an equal or higher count raises nothing.
            if (contextGroup.GetLastElementUsed() < elementAllowedByGroup)
            {
                var adjustement = new HashSet<AdjustmentType> {AdjustmentType.ContextLastElementUsed};

                NotifyParameterAdjusted(adjustement);
            }
        }
        #endregion

        #region ITechnologyChangeObservable Members

        private void ValidateMultipleTechnologyCapability()
        {
            IEnumerable<Technology> technologies = GetCurrentTechnologies();

            // The message concatenates enum names with no separator, for example Technologies
            // PhasedArrayUltrasoundFullMatrixCaptureUltrasoundcannot coexist.
            if (!DeviceCapabilities.CanCoexist(technologies))
            {
                throw new InvalidOperationException(technologies.Aggregate("Technologies ",
                    (current, currentTechnology) => current + currentTechnology) + "cannot coexist.");
            }
        }

        private IEnumerable<Technology> GetCurrentTechnologies()
        {
            List<Technology> currentTechnologies = new List<Technology>();

            // Every Technology value is tested, and a technology is included when at least one
            // group uses it.
            foreach (Technology currentTechnology in Enum.GetValues(typeof(Technology)).Cast<Technology>())
            {
                if (ContextGroups.GetByGroupTechnology(currentTechnology).Any())
                {
                    currentTechnologies.Add(currentTechnology);
                }
            }

            return currentTechnologies;
        }

        #endregion

        #region IContextObserver Members

        /// <summary>
        /// These three subscriptions are removed in UnsubscribeToPhasedArrayGroupEvents; ApplySetup
        /// removes and restores them around each group rebuild.
        /// </summary>
        private void SubscribeToPhasedArrayGroupEvents(PhasedArrayConventionalContextGroup group)
        {
            group.BeamGenerationParametersChanged += OnBeamGenerationParametersChanged;
            group.ProbeFrequencyChanged += OnProbeFrequencyChanged;
            group.ScanOffsetChanged += OnScanOffsetChanged;
        }

        private void OnProbeFrequencyChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IConventionalProbeAssembly conventionalProbeAssembly;
            // Only conventional probe assemblies are notified of a probe frequency change; phased
            // array identifiers not hosting a conventional assembly are ignored.
            if (TryGetProbeAssembly(probeAssemblyIdentifier, out conventionalProbeAssembly))
            {
                conventionalProbeAssembly.NotifyProbeChanged();
            }
        }

        private void UnsubscribeToPhasedArrayGroupEvents(PhasedArrayConventionalContextGroup group)
        {
            group.BeamGenerationParametersChanged -= OnBeamGenerationParametersChanged;
            group.ProbeFrequencyChanged -= OnProbeFrequencyChanged;
            group.ScanOffsetChanged -= OnScanOffsetChanged;
        }

        #endregion

        #region Specimen management

        internal void InternalSetSpecimen(Specimen.Specimen oldSpecimen, Specimen.Specimen newSpecimen)
        {
            bool clearGroups = _clearGroupsOnSpecimenChange;
            // Groups survive when part type is unchanged and, for bars, pipes and curved plates,
            // the scan orientation too; plates always keep them. For example, in Acquisition pipe
            // to pipe with the same orientation keeps groups, while pipe to plate clears them;
            // outside Acquisition nothing is cleared.
            if (clearGroups && oldSpecimen.PartType.Value == newSpecimen.PartType.Value)
            {
                if ((newSpecimen.PartType.Value == PartType.Bar && oldSpecimen.Bar.ScanOrientation.Value == newSpecimen.Bar.ScanOrientation.Value)
                    || ((newSpecimen.PartType.Value == PartType.Pipe || newSpecimen.PartType.Value == PartType.CurvedPlate)
                         && oldSpecimen.Pipe.ScanOrientation.Value == newSpecimen.Pipe.ScanOrientation.Value)
                    || (newSpecimen.PartType.Value == PartType.Plate))
                {
                    clearGroups = false;
                }
            }

            if (clearGroups)
            {
                // Clearing removes every group, then every probe on phased array connectors, then
                // every conventional probe.
                RemoveAllGroups();

                foreach (PhasedArrayConnector connector in _phasedArrayTechnology.Connectors.Values)
                {
                    foreach (IPhasedArrayProbeAssembly paProbeAssembly in connector.PhasedArrayProbeAssemblies)
                    {
                        paProbeAssembly.RemoveProbes();
                    }

                    foreach (IConventionalProbeAssembly conventionalProbeAssembly in connector.ConventionalProbeAssemblies)
                    {
                        conventionalProbeAssembly.ConfigureProbe(null);
                    }
                }

                foreach (var conventionalUtProbeAssembly in _conventionalTechnology.ProbeAssemblies.Values)
                {
                    conventionalUtProbeAssembly.ConfigureProbe(null, true);
                }
            }

            // The new specimen is stored and the plate flag pushed with skew adjustment before the
            // technologies receive it.
            _specimen = newSpecimen;
            SetSpecimenIsPlate(_specimen, true);
            _phasedArrayTechnology.SetSpecimen(_specimen, true);
            _conventionalTechnology.SetSpecimen(_specimen, true);
            _fullMatrixCaptureTechnology?.SetSpecimen(_specimen);

            if (oldSpecimen != null)
            {
                // A setup changed event follows a thickness change or a change in longitudinal or
                // shear wave attenuation.
                if (oldSpecimen.IsThicknessDifferent(_specimen) || IsSpecimenMaterialChanged(oldSpecimen))
                {
                    _setupChangedEventRaiser.RaiseSetupChangedEvent();
                }
            }

            // After clearing there are no groups left to update.
            if (clearGroups)
            {
                return;
            }

            foreach (PhasedArrayConventionalContextGroup group in _contextGroups.FilterByType<PhasedArrayConventionalContextGroup>().ToList())
            {
                group.SetSpecimen(_specimen, true);
            }

            // Only groups whose beam formation the specimen change invalidates are reconfigured;
            // both casts are tried because each group matches at most one of them.
            UpdateGroupConfiguration(_contextGroups
                .Where(g => Specimen.Specimen.WillInvalidateBeamFormation(g as IPhasedArrayConventionalContextGroup, oldSpecimen, _specimen)
                    || Specimen.Specimen.WillInvalidateBeamFormation(g as ITotalFocusingMethodContextGroup, oldSpecimen, _specimen))
                .ToArray());
        }
        #endregion
        private bool IsSpecimenMaterialChanged(ISpecimen oldSpecimen)
        {
            IMaterialClass newMaterialClass = _specimen.GetPart().MaterialClass;
            IMaterialClass oldMaterialClass = oldSpecimen.GetPart().MaterialClass;
            // Attenuation coefficients are compared approximately, so tiny floating differences do
            // not count as a material change.
            return !oldMaterialClass.LongitudinalWaveAttenuationCoefficient.Value
                .AreApproximatelyEqual(newMaterialClass.LongitudinalWaveAttenuationCoefficient.Value)
                || !oldMaterialClass.ShearWaveAttenuationCoefficient.Value.AreApproximatelyEqual(newMaterialClass.ShearWaveAttenuationCoefficient.Value);
        }

        private void RemoveAllGroups()
        {
            // Groups are removed from the end, one at a time, until the list is empty.
            while (_contextGroups.Count > 0)
            {
                _contextGroups.InternalRemoveGroup(_contextGroups.Last().ID);
            }
        }

        private void ResetAllProbes()
        {
            _phasedArrayTechnology.ResetAllProbes();
            _conventionalTechnology.ResetAllProbes();
        }

        private void SetSpecimen(Specimen.Specimen specimen)
        {
            // Unlike InternalSetSpecimen, no groups are cleared, no skew is adjusted and no setup
            // changed event is raised.
            _specimen = specimen;
            SetSpecimenIsPlate(_specimen, false);
            _phasedArrayTechnology.SetSpecimen(_specimen, false);
            _fullMatrixCaptureTechnology?.SetSpecimen(_specimen);
            _conventionalTechnology.SetSpecimen(_specimen, false);
        }

        public void SetSpecimenIsPlate(Specimen.Specimen specimen, bool adjustProbeSkew)
        {
            // A null specimen leaves both technologies' plate flags as they were.
            if (specimen == null)
            {
                return;
            }

            bool isPlate = specimen.PartType.Value == PartType.Plate;
            _conventionalTechnology.SetSpecimenIsPlate(isPlate, adjustProbeSkew);
            _phasedArrayTechnology.SetSpecimenIsPlate(isPlate, adjustProbeSkew);
        }

        private void UpdateGroupConfiguration(ICollection<IContextGroup> contextGroups)
        {
            UpdatePhasedArrayGroupConfiguration(contextGroups);

            // TFM groups are finalized with data cleared and the data area updated only when the
            // technology is set to reconfigure on specimen change.
            if (contextGroups.Any(g => g.GroupTechnology == Technology.FullMatrixCaptureUltrasound) && _fullMatrixCaptureTechnology.ConfigureOnSpecimenChange)
            {
                _fullMatrixCaptureTechnology.FinalizeContextGroupsUpdate(clearData: true, updateDataArea: true);
            }
        }

        private void UpdatePhasedArrayGroupConfiguration(IEnumerable<IContextGroup> contextGroups)
        {
            foreach (IContextGroup group in contextGroups)
            {
                if (group is PhasedArrayConventionalContextGroup paGroup)
                {
                    UpdatePhasedArrayGroupConfiguration(paGroup);
                }
            }
        }

        private void UpdatePhasedArrayGroupConfiguration(PhasedArrayConventionalContextGroup group)
        {
            // Groups without an available generator or without beam parameters are skipped.
            if (!group.IsGeneratorAvailable.Value || group.BeamGenerationParameters == null)
            {
                return;
            }

            ICommonBeamGenerationParameters beamParameters = group.BeamGenerationParameters;

            // Phased array groups are recalculated here with refreshed probe and offsets, while
            // conventional groups are delegated to the phased array technology.
            if (group.GroupTechnology == Technology.PhasedArrayUltrasound)
            {
                InjectConnectorAndProbeInPhasedArrayBeamParameters((IConfigurablePhasedArrayBeamGenerationParameters)beamParameters, group.ProbeAssemblyIdentifier);
                CalculateAndConfigureLaws(beamParameters, group);
            }
            else if (group.GroupTechnology == Technology.ConventionalUltrasound)
            {
                _phasedArrayTechnology.UpdateGroupConfiguration(group);
            }
        }
        private List<DelayCalculatorError> CalculateAndConfigureLaws(ICommonBeamGenerationParameters beamGenerationParameters,
            IPhasedArrayConventionalContextGroup group)
        {
            var errors = _phasedArrayTechnology.BeamGenerator.Calculate(beamGenerationParameters);
            // On errors the group records them and configuration is skipped; otherwise errors are
            // cleared and the laws are configured. The result from Calculate is returned
            // unchanged, possibly null.
            if (errors != null && errors.Any())
            {
                group.SetBeamCalculationErrors(errors);
                return errors;
            }

            group.ClearBeamCalculationErrors();
            _phasedArrayTechnology.BeamGenerator.Configure(beamGenerationParameters, group);

            return errors;
        }

        /// <summary>
        /// Add the connector and the probe in the PhasedArrayBeamGenerationParameters.
        /// </summary>
        /// <param name="beamParameters">The beam generation parameters which must be configured.</param>
        /// <param name="probeAssemblyIdentifier">The identifier of the selected Ut Paprobe</param>
        private void InjectConnectorAndProbeInPhasedArrayBeamParameters(IConfigurablePhasedArrayBeamGenerationParameters beamParameters,
            ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IPhasedArrayProbeAssembly probeAssembly;
            if (_phasedArrayTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                beamParameters.Probe = probeAssembly.ConfiguredProbePulser.Value;

                // Offsets are zero-based while element numbers start at 1, so offset 0 gives
                // element 1; without a configured receiver, a pulser offset of 16 makes both first
                // pulsing and first receiving element 17.
                beamParameters.ScanElements.SetConnectorFirstPulsingElement(probeAssembly.PulserElementOffset.Value + 1);
                uint receiverElementOffset = probeAssembly.IsReceiverConfigured ? probeAssembly.ReceiverElementOffset.Value : probeAssembly.PulserElementOffset.Value;
                beamParameters.ScanElements.SetConnectorFirstReceivingElement(receiverElementOffset + 1);
            }
        }

        /// <summary>
        /// Add the connector and the probe in the ConventionalBeamGenerationParameters.
        /// </summary>
        /// <param name="beamParameters">The beam generation parameters which must be configured.</param>
        /// <param name="probeAssemblyIdentifier">The identifier of the selected Ut Paprobe</param>
        private void InjectConnectorAndProbeInConventionalBeamParameters(IConventionalBeamGenerationParameters beamParameters,
            ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IConventionalProbeAssembly probeAssembly;
            // Only the probe is injected; conventional beam parameters have no element offsets.
            if (TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                beamParameters.Probe = probeAssembly.ConfiguredProbePulser.Value;
            }
        }

        public void UpdateGroupAfterProbePositioningChanged(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            // don't update groups when construction the setup for analysis loading, to apply probe positionning first, then update groups when done
            if (_ignoreProbePositioningEvents)
            {
                return;
            }

            // Receiver positioning changes do not update groups; only emitter positioning does.
            if (probePositioningChangeEventArgs.ProbePositioning.IsReceiver)
            {
                return;
            }

            UpdatePaGroupsOnProbePositioningChanged(probePositioningChangeEventArgs);
            UpdateTfmGroupsOnProbePositioningChanged(probePositioningChangeEventArgs);
        }

        public void UpdateTofdDefaultParametersAfterPcsChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Skipped unless the mechanical layer was told by OnStateChanged to update groups,
            // which happens only in Acquisition.
            if (!_mechanical.MustUpdateGroupOnPcsChanges)
            {
                return;
            }

            foreach (IPhasedArrayConventionalContextGroup group in _contextGroups.GetByConnector(probeAssemblyIdentifier))
            {
                // Only TOFD groups on the connector are reset to their defaults.
                if (group.InspectionTechnique.Value == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd)
                {
                    group.UpdateTofdDefaultParameters();
                }
            }
        }

        public void SetDefaultComplianceScaleFactor(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Applies to every phased array or conventional group on the given probe assembly.
            foreach (var paUtGroup in _contextGroups.GetPaUtGroupByConnector(probeAssemblyIdentifier))
            {
                paUtGroup.AScanWindow.SetDefaultComplianceScaleFactor();
            }
        }

        /// <summary>
        /// Manage the flag indicating that the setup is opperational for measurement.
        /// </summary>
        private void UpdateSetupValidFlag()
        {
            // With no groups at all the setup is never valid.
            if (_contextGroups.Count == 0)
            {
                _isSetupValid.Value = false;
                return;
            }

            bool isValidWithContextAmongGroups = true;
            bool isValidForAllTechnologies = true;

            // Only phased array and conventional groups are checked, so a list holding only TFM
            // groups is reported valid; one group with no contexts or no configured pulser probe
            // makes it invalid.
            var groups = _contextGroups.FilterByType<IPhasedArrayConventionalContextGroup>();

            foreach (var conventionalPaGroup in groups)
            {
                if (conventionalPaGroup.Contexts.Count == 0)
                {
                    isValidWithContextAmongGroups = false;
                }

                if (!IsProbeDefinedForTechnology(conventionalPaGroup))
                {
                    isValidForAllTechnologies = false;
                }
            }

            _isSetupValid.Value = isValidWithContextAmongGroups & isValidForAllTechnologies;
        }

        private bool IsProbeDefinedForTechnology(IContextGroup group)
        {
            // Conventional connectors resolve through the conventional lookups, phased array and
            // full matrix capture through the phased array lookup; any other technology throws.
            switch (group.ConnectorTechnology)
            {
                case Technology.ConventionalUltrasound:
                    IConventionalProbeAssembly utProbeAssembly;
                    if (TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out utProbeAssembly))
                    {
                        return utProbeAssembly.ConfiguredProbePulser.Value != null;
                    }
                    return false;
                case Technology.PhasedArrayUltrasound:
                case Technology.FullMatrixCaptureUltrasound:
                    IPhasedArrayProbeAssembly paProbeAssembly;
                    if (TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out paProbeAssembly))
                    {
                        return paProbeAssembly.ConfiguredProbePulser.Value != null;
                    }
                    return false;
                default:
                    throw new NotSupportedException();
            }
        }

        #region Private Pcs programmation

        /// <summary>
        /// Return a dictionnary linking the GroupIdentifier to the legacy group index for phased array groups only.
        /// </summary>
        /// <returns>
        /// The corresponding dictionnary.
        /// </returns>
        private Dictionary<uint, uint> GetLegacyGroupIndexMapForPhasedArrayGroups()
        {
            Dictionary<uint, uint> map = new Dictionary<uint, uint>();
            foreach (IContextGroup g in _contextGroups)
            {
                if (g is PhasedArrayConventionalContextGroup paGroup)
                {
                    // Dictionary.Add throws ArgumentException if two groups share an identifier.
                    map.Add(paGroup.GroupIdentifier.Identifier, paGroup.GroupIdentifier.ProgrammingIndex);
                }
            }

            return map;
        }

        #endregion

        #region Offline Utilities
        /// <summary>
        /// Set C-Scan gates synchronizations according to contexts and gates 
        /// </summary>
        /// <param name="configParams">config operation will be applied to</param>
        public void SetOfflineGateSynchronizationSources(IConfigurationParameter configParams)
        {
            IDataLayerCScanGateConfiguration cScanGateConfiguration = configParams.DataProgramming.Configuration.CScanGate;

            foreach(IContextGroup group in ContextGroups)
            {
                if(group is PhasedArrayConventionalContextGroup phasedArrayGroup)
                {
                    foreach(IContext context in phasedArrayGroup.Contexts)
                    {
                        // Each gate's synchronization source is written per group, context and
                        // gate identifier.
                        foreach(IGate gate in context.Gates)
                        {
                            cScanGateConfiguration.SetGateSynchronization(phasedArrayGroup.GroupIdentifier, context.ID, gate.ID, gate.SynchronizationSource.Value);
                        }
                    }
                }
            }
        }
        #endregion Offline Utilities

        #region Public Utilities
        public void NotifySscanFactorsChanged(GroupIdentifier groupIdentifier, float[] factors)
        {
            SscanFactorsChanged?.Invoke(groupIdentifier, factors);
        }


        public int GetContextsPerCycle()
        {
            // These helpers read the first group only; with no groups they return defaults of 1
            // context per cycle, 1 mm resolution, and false for the two compatibility checks.
            if (_contextGroups == null || _contextGroups.Count < 1)
            {
                return 1;
            }

            return _contextGroups[0].ContextsCount;
        }

        public double GetIndexResolutionInMillimeter()
        {
            if (_contextGroups == null || _contextGroups.Count < 1)
            {
                return 1;
            }

            return _contextGroups[0].GetDistanceBetweenTwoContextsInMillimeter();
        }

        public bool IsLinearAtZeroCompatible()
        {
            if (_contextGroups == null || _contextGroups.Count < 1)
            {
                return false;
            }

            return _contextGroups[0].IsLinearAtZeroCompatible();
        }


        public bool IsTfm()
        {
            if (_contextGroups == null || _contextGroups.Count < 1)
            {
                return false;
            }

            return _contextGroups[0].GroupTechnology == Technology.FullMatrixCaptureUltrasound;
        }

        public IContextGroup GetFirstGroup(Technology connectorTechnology)
        {
            // Returns the first group in list order whose connector technology matches, or null.
            foreach (IContextGroup group in _contextGroups)
            {
                if (group.ConnectorTechnology == connectorTechnology)
                {
                    return group;
                }
            }

            return null;
        }
        #endregion
        #region IInspectionTypeChangeObserver Members

        public void InspectionTypeChanged()
        {
            // The full matrix capture technology is notified first, then each phased array or
            // conventional group.
            _fullMatrixCaptureTechnology.OnInspectionTypeChanged();
            foreach (var group in _contextGroups)
            {
                (group as IPhasedArrayConventionalContextGroup)?.OnInspectionTypeChanged();
            }
        }

        #endregion

        public void SetRawCycleFile(IRawCycleFile rawCycleFile)
        {
            // Passes the file on only when both the file and LateralWave exist.
            if (rawCycleFile != null && LateralWave != null)
            {
                LateralWave.ChangeFile(rawCycleFile);
            }
        }

        public void UpdateTfmGroupsOnProbePositioningChanged(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            if (probePositioningChangeEventArgs.ProbePositioning.IsReceiver)
            {
                return;
            }

            List<TotalFocusingMethodContextGroup> tfmGroups = _contextGroups.FilterByType<TotalFocusingMethodContextGroup>().ToList();

            // Programming is wrapped in one scope so all TFM groups update together rather than
            // reprogramming once per group.
            if (tfmGroups.Count > 0)
            {
                using (_fullMatrixCaptureTechnology.GetProgrammingScopeWrapper())
                {
                    foreach (TotalFocusingMethodContextGroup tfmGroup in tfmGroups)
                    {
                        tfmGroup.OnProbePositioningChanged(probePositioningChangeEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Send the pulser voltages to the technologies.
        /// </summary>
        private void ProgramPulserVoltages()
        {
            // Phased array voltages are programmed before conventional ones.
            _phasedArrayTechnology.ProgramPulserVoltages();
            _conventionalTechnology.ProgramPulserVoltages();
        }

        private void UpdatePaGroupsOnProbePositioningChanged(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            // Only phased array or conventional groups on the probe assembly whose positioning
            // changed are notified.
            foreach (var utGroup in _contextGroups.GetPaUtGroupByConnector(probePositioningChangeEventArgs.ProbePositioning.ProbeAssemblyIdentifier))
            {
                utGroup.OnProbePositioningChanged(probePositioningChangeEventArgs);
            }
        }
    }
}
