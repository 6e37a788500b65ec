/*
 * Builds one DeviceParameters into a business facade made of devices, a specimen, a data file
 * area, a data pipeline, encoding and acquisition settings, and wires them to one another. The
 * constructor runs in a fixed order: the data area and pipeline exist before the encoding, which
 * hooks itself into both. The first device is built next from those shared objects, and the
 * acquisition settings come last because they take that device's context groups. ApplySetup pushes
 * a BusinessSetup into every part inside nested scopes, then extracts the setup again and reports
 * the differences as adjustments. The notification lock and setup watcher are shared with most
 * collaborators, and state changes are passed on to the data area, acquisition settings and
 * devices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Specimen;
using Minoza.Model.Validation;
using Minoza.Model.Version;

namespace Minoza.BusinessCore;

public sealed class BusinessCore : IBusinessCore, IDisposable, IInspectionTypeChangeNotifier, IGroupsChangedNotifier, IDeviceFactory
{
    /// <summary>
    /// Shared with the specimen, IsSetupValid, encoding, acquisition settings and every device
    /// built here; InternalApplySetup holds its locked scope for the whole of a setup application.
    /// </summary>
    private readonly NotificationLock _notificationLock = new(null);
    /// <summary>
    /// Backing list for the storage type's available choices. It holds All and CScan, or only All
    /// once a TFM group exists (see AdjustScanStorageAvailableValues).
    /// </summary>
    private readonly LocalObservableList<DataStorageType> _dataStorageTypeAvailableValues = new(null);

    private readonly SpecimenFactory _specimenFactory = new();
    private readonly Encoding _encoding;

    private readonly Devices _devices;
    private readonly ObservableValue<ISpecimen> _specimen;
    private readonly ChoiceValue<DataStorageType> _dataStorageType;
    private readonly SetupChangedWatcher _setupChangedWatcher;
    private readonly DataFileArea _dataFileArea;
    private readonly ConfigurationParameter _configurationParameter;
    private readonly ITfmCalculatorFactory _tfmCalculatorFactory;
    private readonly IDataComponent _dataComponent;
    private readonly ObservableValue<bool> _isSetupValid;
    private readonly AcquisitionSettings _acquisitionSettings;
    private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
    private readonly IDeviceParametersFactory _deviceParametersFactory;
    private DataPipeline _dataPipeline;
    private IRawCycleFile _rawCycleFile;
    /// <summary>
    /// Current specimen. ApplySpecimenSetup and InternalSetSpecimen replace it rather than change
    /// it, and the Specimen observable reads it through its getter. A device receives whichever
    /// instance is current when it is created.
    /// </summary>
    private Specimen.Specimen _specimenValue;
    private DataStorageType _dataStorageTypeValue;
    private State _currentState;
    /// <summary>
    /// Set through SetBusinessAllocator. The pipeline reads it through the GetBusinessAllocator
    /// callback, so it can be set after construction.
    /// </summary>
    private IGpuBufferAllocator _allocator;

    public IDevices Devices => _devices;

    IDataPipeline IBusinessCore.DataPipeline => _dataPipeline;

    IDataAreaWithPlayback IBusinessCore.DataArea => _dataFileArea;

    public IAcquisitionSettings AcquisitionSettings => _acquisitionSettings;

    public IDeviceParametersFactory DeviceParametersFactory => _deviceParametersFactory;

    public IEncoding Encoding => _encoding;

    public IObservableValue<ISpecimen> Specimen => _specimen;

    public ISpecimenFactory SpecimenFactory => _specimenFactory;

    public IChoiceValue<DataStorageType> DataStorageType => _dataStorageType;

    public IObservableValue<bool> IsSetupValid => _isSetupValid;

    public ISetupChangedWatcher SetupChangedWatcher => _setupChangedWatcher;

    public State CurrentState => _currentState;

    public IHydraScanDeckEmulator ScanDeckEmulator { get; set; }

    public IRawCycleFile RawCycleFile
    {
        get => _rawCycleFile;
        // Besides storing the value, the setter hands it to the data area and to existing devices;
        // devices created later get the stored field in InternalCreateDevice.
        set
        {
            _rawCycleFile = value;
            _dataFileArea.RawCycleFile = value;
            _devices.SetRawCycleFile(value);
        }
    }

    public ISoftwareCapabilities SoftwareCapabilities { get; }

    internal DataFileArea DataArea => _dataFileArea;

    internal IDataPipelineScopeFactory DataPipelineScopeableFactory => DataPipeline.StopStartScopeFactory;

    internal IPipelineAbstractFactory PipelineFactory
    {
        get => DataPipeline?.PipelineFactory;
        // Swapping the factory keeps the storage type already in use. For example, if the old
        // factory had CScan and the new one reports All, the new one is set to CScan. With no
        // previous factory, All is carried over. When there is no pipeline, the assignment is
        // ignored.
        set
        {
            if (DataPipeline != null)
            {
                var previousStorageType = DataPipeline.PipelineFactory?.DataStorageType ?? Minoza.Model.Data.DataStorageType.All;
                DataPipeline.PipelineFactory = value;
                if ((value != null) && (value.DataStorageType != previousStorageType))
                    value.DataStorageType = previousStorageType;
            }
        }
    }

    public DataPipeline DataPipeline
    {
        get => _dataPipeline;
        // Replaces the pipeline and tells the devices about it; it does not call
        // InitializePipelineTools again or reassign EncoderClearable, which CreateEncoding did
        // once.
        set
        {
            _dataPipeline = value;
            _devices.SetDataPipeline(value);
        }
    }

    public bool ForceActivateEncoders { get => _encoding.ForceActivateEncoders; set => _encoding.ForceActivateEncoders = value; }

    /// <summary>
    /// Taken from the first device only.
    /// </summary>
    public IContextIdConverter ContextIdConverter => _devices.FirstDevice.ContextIdConverter;

    internal BackupAndCompareGenerator BackupAndCompareGenerator => _backupAndCompareGenerator;

    internal IReadOnlyList<Device> InternalDevices => _devices.InternalDevices;

    /// <summary>
    /// Read through the configuration each time; the data area receives it as a lambda, so it
    /// always reads the current constraints.
    /// </summary>
    private IStateConstraints StateConstraints => _configurationParameter.DataProgramming.Capabilities.Constraints;
    public ApplicationSequencesHelper ApplicationSequencesHelper { get; set; } = new();

    public BusinessCore(
        DeviceParameters deviceParameters,
        ITfmCalculatorFactory tfmCalculatorFactory,
        State state,
        IDataComponent dataComponent,
        bool showDebugMenu,
        ISoftwareCapabilities softwareCapabilities,
        IDeviceParametersFactory deviceParametersFactory)
    {
        // Only deviceParameters is checked for null; the other arguments are stored as given.
        if (deviceParameters == null)
            throw new ArgumentNullException(nameof(deviceParameters));
        SoftwareCapabilities = softwareCapabilities;

        _currentState = state;
        _tfmCalculatorFactory = tfmCalculatorFactory;
        _dataComponent = dataComponent;
        _configurationParameter = deviceParameters.ConfigurationParameters;
        _deviceParametersFactory = deviceParametersFactory;
        // Devices receives this core before the rest of the fields below are assigned.
        _devices = new Devices(this, softwareCapabilities);
        _setupChangedWatcher = new SetupChangedWatcher();
        // CreateSpecimen also sets _specimenValue, which the first device receives in
        // CreateFirstDevice.
        _specimen = CreateSpecimen();
        _dataStorageType = CreateStorageType();
        _dataFileArea = CreateDataFileArea();
        _dataPipeline = CreateDataPipeline();
        _isSetupValid = CreateIsSetupValid();
        // The encoding needs both _dataPipeline and _dataFileArea, so it must come after them.
        _encoding = CreateEncoding(deviceParameters);
        // The generator gets delegates rather than values: it can extract the current setup,
        // optionally for one group, and compare a backup against the live state.
        _backupAndCompareGenerator = new BackupAndCompareGenerator(InternalExtractSetup, CompareSetupAndRaise);

        // The emulator exists only when the debug menu is shown and is bound to the dispatcher of
        // the thread running this constructor.
        if (showDebugMenu)
            ScanDeckEmulator = new HydraScanDeckEmulator(Dispatcher.CurrentDispatcher);
        // Runs after encoding and IsSetupValid exist because InternalCreateDevice passes those
        // fields; _rawCycleFile is still null at this point.
        CreateFirstDevice(deviceParameters);

        // GetContextsPerCycle reads the first device, so this hook can only be set after that
        // device is added.
        _dataFileArea.SetGetFunction(GetContextsPerCycle);
        // Must come last because it takes the first device's ContextGroups.
        _acquisitionSettings = CreateAcquisitionSettings(deviceParameters);
    }

    public void Dispose()
    {
        // The pipeline is disposed first; _rawCycleFile is only cleared, not disposed.
        _dataPipeline.Dispose();
        _specimen?.Dispose();
        _dataStorageType?.Dispose();
        _notificationLock?.Dispose();
        _dataFileArea?.Dispose();
        _isSetupValid.Dispose();
        _encoding.Dispose();
        _devices.Dispose();
        _rawCycleFile = null;
    }

    public HashSet<ValidationType> ValidateSetup(BusinessSetup setup, bool isLoadingData)
    {
        return _devices.FirstDevice.ValidateSetup(setup, isLoadingData);
    }

    public HashSet<AdjustmentType> ApplySetup(BusinessSetup setups)
    {
        return ApplySetup(setups, null);
    }

    public HashSet<AdjustmentType> ApplySetup(BusinessSetup setup, IReadOnlyList<IReadOnlyDictionary<int, bool>> hasReceiverMaps)
    {
        // The overload without maps passes null here.
        InternalApplySetup(setup, hasReceiverMaps);

        // The result compares the requested setup with the one extracted after applying it, so any
        // value a component changed on the way shows up as an adjustment.
        var setupApplied = ExtractSetup();
        return SetupAdjustment.GetAdjustments(setup, setupApplied);
    }

    private void InternalApplySetup(BusinessSetup setup, IReadOnlyList<IReadOnlyDictionary<int, bool>> hasReceiverMaps)
    {
        // The scopes close in reverse order: backup-and-compare, then the notification lock, then
        // pipeline stop/start, then encoder configuration. The calibration check below runs only
        // after all of them are released.
        using (_encoding.GetEncoderConfigurationNeededScope(false))
        {
            using (GetStopStartScope())
            {
                using (_notificationLock.GetLockedScope())
                {
                    using (_backupAndCompareGenerator.GetScopeForApplySetup())
                    {
                        ApplySpecimenSetup(setup.SpecimenSetup);
                        // Storage type is set before the devices apply their setups.
                        _dataStorageType.SetValue(setup.DataStorageType.Convert());
                        var inspectionType = setup.EncodingSetup.InspectionType.Convert();
                        // The specimen is applied first because the devices receive the freshly
                        // built specimen and the inspection type converted from the same setup.
                        _devices.ApplySetup(setup.DeviceSetups, _specimenValue, inspectionType, hasReceiverMaps);
                        // The data area comes after the groups: each lays its laws out on it (a
                        // fresh group its default ones first), which in a raster rounds the index
                        // axis up to a multiple of that law count.
                        ApplyDataFileAreaSetup(setup);
                        // The encoding is applied after the data area, which took its inspection
                        // type straight from the setup.
                        _encoding.ApplySetup(setup.EncodingSetup);
                        _acquisitionSettings.ApplySetup(setup.AcquisitionSettingsSetup);
                        // Runs last so that, in a raster, contexts per cycle end up as the first
                        // group's count rather than what the earlier steps left.
                        AdjustDataFileAreaForRaster();
                    }
                }
            }
        }
        _devices.VerifyAdjustmentsInCalibrationState(setup.DeviceSetups);
    }

    private IDisposable GetStopStartScope()
    {
        // Returns null when there is no pipeline; a using statement accepts null and then disposes
        // nothing.
        return DataPipeline?.StopStartScopeFactory.GetScopeFromAccessor(DataPipeline.IsClearable, true);
    }

    private void AdjustDataFileAreaForRaster()
    {
        // Uses the first device's first context group, so a raster setup needs at least one group.
        if (_dataFileArea.InspectionType == InspectionType.Raster)
            _dataFileArea.SetContextsPerCycle(_devices.FirstDevice.ContextGroups[0].ContextsCount);
    }

    public BusinessSetup ExtractSetup()
    {
        return InternalExtractSetup(null);
    }

    /// <summary>
    /// A null group means every group is extracted; the backup generator calls this with a group
    /// number. It returns null until a first device exists.
    /// </summary>
    private BusinessSetup InternalExtractSetup(uint? groupToUpdateOnly)
    {
        if (_devices.FirstDevice == null)
            return null;

        return new BusinessSetup
        {
            DeviceSetups = _devices.ExtractSetup(groupToUpdateOnly),
            SpecimenSetup = _specimenValue.ExtractSetup(),
            DataStorageType = DataStorageType.Value.Convert(),
            DataAreaSetup = _dataFileArea.ExtractSetup(),
            EncodingSetup = _encoding.ExtractSetup(),
            AcquisitionSettingsSetup = _acquisitionSettings.ExtractSetup()
        };
    }

    public void CompareSetupAndRaise(BusinessSetup backup)
    {
        // Only acquisition settings and device setups are compared; a null backup is skipped.
        if (backup == null)
            return;
        _acquisitionSettings.CompareSetupAndRaise(backup.AcquisitionSettingsSetup);
        _devices.CompareSetupAndRaise(backup.DeviceSetups);
    }

    public void InspectionTypeChanged()
    {
        _devices.InspectionTypeChanged();
    }

    public void SetBusinessAllocator(IGpuBufferAllocator allocator)
    {
        _allocator = allocator;
    }

    private IGpuBufferAllocator GetBusinessAllocator()
    {
        return _allocator;
    }

    public IDiscreteToRealConverter GetPatchPositionToDistanceConverter(EncoderAxis axis, UnitType unitType, IDataArea dataArea)
    {
        // Forwards to the static converter on Mechanical.Encoding; no instance state is used.
        return Mechanical.Encoding.GetPatchPositionToDistanceConverter(axis, unitType, dataArea);
    }

    public void OnStateChanged(State newState)
    {
        // The state is stored first so that anything reading CurrentState during the calls below
        // already sees the new value. Devices are told last.
        _currentState = newState;
        _dataFileArea.OnStateChanged(newState);
        _acquisitionSettings.OnStateChanged(newState);
        _devices.OnStateChanged(newState);
    }

    public void OnDataProgrammingChanged(State targetState)
    {
        _devices.OnDataProgrammingChanged(targetState);
    }

    public void OnGroupsChanged()
    {
        // Recomputes the storage-type choices: with a TFM group only All remains available.
        var hasTfmGroup = HasTfmGroup();
        AdjustScanStorageAvailableValues(hasTfmGroup);
    }

    /// <summary>
    /// Setter behind the Specimen observable. The incoming specimen is wrapped in a new instance,
    /// and the old one is kept so the data area can rename axes and the devices can compare old
    /// against new.
    /// </summary>
    internal void InternalSetSpecimen(ISpecimen specimen)
    {
        var oldSpecimen = _specimenValue;
        _specimenValue = new Specimen.Specimen(specimen, true);
        _dataFileArea.SetSpecimen(_specimenValue);
        _dataFileArea.UpdateAxisName(oldSpecimen.PartType.Value, _specimenValue.PartType.Value, oldSpecimen.GetScanOrientation(), _specimenValue.GetScanOrientation());
        _devices.InternalSetSpecimen(oldSpecimen, _specimenValue);

        // Patch defaults are reset only when part type, weld presence or scan orientation changes,
        // and never during Acquisition. For example, Plate to Pipe outside acquisition resets
        // them; a change that leaves all three equal does not.
        if (oldSpecimen.PartType.Value != _specimenValue.PartType.Value ||
            oldSpecimen.HasWeld != _specimenValue.HasWeld ||
            oldSpecimen.GetScanOrientation() != _specimenValue.GetScanOrientation())
        {
            if (_currentState != State.Acquisition)
                _dataFileArea.SetPatchDefaultValues(_specimenValue, _encoding.InspectionType.Value);
        }
    }

    private bool HasTfmGroup()
    {
        return _devices.HasTfmGroup();
    }

    private void ApplySpecimenSetup(SpecimenSetup setup)
    {
        _specimenValue = new Specimen.Specimen(setup, true);
        // True only for a Plate or CurvedPlate whose Pipe is scanned circumferentially; a null
        // Pipe makes the comparison false.
        _specimenValue.IsPlateForPipe = (_specimenValue.PartType.Value == PartType.Plate || _specimenValue.PartType.Value == PartType.CurvedPlate)
            && _specimenValue.Pipe?.ScanOrientation.Value == ScanOrientation.Circumferential;
        // Runs while InternalApplySetup holds the notification lock.
        _specimen.NotifyValuePropertyChanged();
    }

    private void ApplyDataFileAreaSetup(BusinessSetup setup)
    {
        var partType = _specimenValue.PartType.Value;
        var scanOrientation = _specimenValue.GetScanOrientation();
        // The inspection type comes from the setup's encoding section, not from _encoding, because
        // the encoding is applied only after this call.
        _dataFileArea.ApplySetup(setup.DataAreaSetup, setup.EncodingSetup.InspectionType.Convert(), _currentState, partType, scanOrientation);
    }

    private ObservableValue<ISpecimen> CreateSpecimen()
    {
        // The default specimen is a plate. The getter returns whatever _specimenValue currently
        // holds, so later replacements are visible through the same observable.
        _specimenValue = new Specimen.Specimen(PartType.Plate, true);
        return new ObservableValueBuilder<ISpecimen>("CreateSpecimen")
            .SetValue(() =>
            {
                return _specimenValue;
            }, InternalSetSpecimen
            ).SetNotificationLock(_notificationLock).BuildResult();
    }

    private ChoiceValue<DataStorageType> CreateStorageType()
    {
        // Initial choices before any group is known.
        _dataStorageTypeAvailableValues.Swap(new[] { Minoza.Model.Data.DataStorageType.All, Minoza.Model.Data.DataStorageType.CScan });
        return new ChoiceValueBuilder<DataStorageType>("CreateStorageType")
            .SetValue(GetDataStorageType, SetDataStorageType)
            .SetAvailableItemsExternal(_dataStorageTypeAvailableValues)
            .BuildResult($"{nameof(DataPipeline)}.{nameof(DataStorageType)}");
    }

    private DataStorageType GetDataStorageType()
    {
        return _dataStorageTypeValue;
    }

    private void SetDataStorageType(DataStorageType dataStorageType)
    {
        // The setup-changed event is raised on every set, even when the value is unchanged.
        _dataStorageTypeValue = dataStorageType;
        _setupChangedWatcher.RaiseSetupChangedEvent();
        if (PipelineFactory != null)
        {
            // The factory's storage type is changed inside a pipeline stop/start scope, and only
            // when a factory exists.
            using (DataPipelineScopeableFactory.GetScopeFromAccessor(DataPipelineScopeableFactory.IsClearable, true))
            {
                PipelineFactory.DataStorageType = dataStorageType;
            }
        }
    }

    private void AdjustScanStorageAvailableValues(bool hasTfmGroup)
    {
        if (hasTfmGroup)
            _dataStorageTypeAvailableValues.Swap(new[] { Minoza.Model.Data.DataStorageType.All });
        else
            _dataStorageTypeAvailableValues.Swap(new[] { Minoza.Model.Data.DataStorageType.All, Minoza.Model.Data.DataStorageType.CScan });
    }

    private int GetIndexForEncoderAxisType(EncoderAxis encoderAxis)
    {
        // The time encoder maps to index 0; any other encoder maps to its own integer identifier.
        var encoderIdentifier = _encoding.AxisToEncoderMapping[encoderAxis].Value;
        return encoderIdentifier == EncoderIdentifier.TimeEncoderIdentifier ? 0 : encoderIdentifier.ToInt();
    }

    public int GetContextsPerCycle()
    {
        // This and the next three queries all answer from the first device; the data area receives
        // them as callbacks.
        return _devices.FirstDevice.GetContextsPerCycle();
    }

    public double GetIndexResolutionInMillimeter()
    {
        return _devices.FirstDevice.GetIndexResolutionInMillimeter();
    }

    public bool IsLinearAtZeroCompatible()
    {
        return _devices.FirstDevice.IsLinearAtZeroCompatible();
    }

    public bool IsTfm()
    {
        return _devices.FirstDevice.IsTfm();
    }

    private DataFileArea CreateDataFileArea()
    {
        return new DataFileArea(
            () => StateConstraints,
            _setupChangedWatcher,
            GetPatchPositionToDistanceConverter,
            GetIndexForEncoderAxisType,
            GetIndexResolutionInMillimeter,
            IsLinearAtZeroCompatible,
            IsTfm,
            _currentState);
    }

    private DataPipeline CreateDataPipeline()
    {
        var dataPipeline = new DataPipeline(
            GetBusinessAllocator,
            _dataComponent
            );
        // The pipeline starts deactivated; the allocator is fetched later through the callback.
        dataPipeline.Deactivate();
        return dataPipeline;
    }

    private ObservableValue<bool> CreateIsSetupValid()
    {
        return new ObservableValueBuilder<bool>("CreateIsSetupValid")
            .SetValue(false)
            .SetNotificationLock(_notificationLock)
            .BuildResult();
    }

    private Encoding CreateEncoding(DeviceParameters deviceParameters)
    {
        var motorizationFlags = deviceParameters.DeviceCapabilities.MaximumEncoderIdentifier;

        // The configuration-tree lambda reads PipelineFactory at call time, so it follows factory
        // swaps. This core is passed in last.
        var encoding = new Encoding(_notificationLock, motorizationFlags, _dataPipeline.StopStartScopeFactory, _dataFileArea, _setupChangedWatcher, deviceParameters.ConfigurationParameters, () => PipelineFactory?.LastCreatedConfigurationTrees, this);
        // These listeners let the encoding follow scan- and index-axis changes made in the data
        // area.
        _dataFileArea.RegisterScanAxisChangeListener(encoding.ScanAxisChangeListener);
        _dataFileArea.RegisterIndexAxisChangeListener(encoding.IndexAxisChangeListener);
        _dataFileArea.InitializePipelineTools(_dataPipeline, encoding.InspectionType);
        _dataFileArea.ConfigurationTreeRetriever = () => PipelineFactory?.LastCreatedConfigurationTrees;
        // Ties the pipeline's encoder clearing to this encoding instance.
        _dataPipeline.EncoderClearable = new ClearEncoders(encoding);
        return encoding;
    }

    private AcquisitionSettings CreateAcquisitionSettings(DeviceParameters deviceParameters)
    {
        return new AcquisitionSettings(
            deviceParameters.AcquisitionConfiguration,
            deviceParameters.ConfigurationParameters,
            deviceParameters.DeviceCapabilities,
            _devices.FirstDevice.ContextGroups,
            _notificationLock,
            _setupChangedWatcher,
            _currentState);
    }

    public Device CreateDevice(DeviceCapabilities deviceCapabilities, DeviceInformation deviceInformation)
    {
        // The device is built but not added to _devices, unlike in CreateFirstDevice.
        var deviceParameters = _deviceParametersFactory.CreateDeviceParameters(deviceCapabilities, deviceInformation);

        return InternalCreateDevice(deviceParameters);
    }

    public List<Device> CreateMultipleDevices(int quantity, ModuleType moduleType)
    {
        var deviceParameters = _deviceParametersFactory.CreateMultipleDeviceParameters(quantity, moduleType);

        // Returns null when the factory gives no parameters; an empty parameter list yields an
        // empty list.
        if (deviceParameters == null)
            return null;

        var list = new List<Device>();
        foreach (var deviceParameter in deviceParameters)
        {
            var device = InternalCreateDevice(deviceParameter);
            list.Add(device);
        }

        return list;
    }

    private void CreateFirstDevice(DeviceParameters deviceParameters)
    {
        var device = InternalCreateDevice(deviceParameters);

        _devices.AddDevice(device);
    }

    private Device InternalCreateDevice(DeviceParameters deviceParameters)
    {
        // Passes the field values current at the time of the call (state, specimen, raw cycle
        // file), so a device created later sees later values.
        return new Device(deviceParameters, _tfmCalculatorFactory, _currentState, _notificationLock,
            _specimenValue,
            this,
            _setupChangedWatcher,
            ApplicationSequencesHelper,
            _dataFileArea,
            _dataPipeline,
            _rawCycleFile,
            _isSetupValid,
            _encoding,
            GetPatchPositionToDistanceConverter,
            _backupAndCompareGenerator,
            SoftwareCapabilities,
            _devices);
    }
}
