/*
 * Coordinates one group of total-focusing-method contexts over a full matrix capture acquisition.
 * It holds the pulser and receiver apertures, wave types, sound velocities, gain, gates and TCG
 * state, rebuilds the grid of contexts from the computation zone, and programs one coefficient
 * column per context into the data programming configuration. Changes to velocities, probe
 * frequency, wave types, material or the zone go through OnTFMAmplitudeFidelityParamsChanged,
 * which recomputes amplitude fidelity and clears TCG, while CalculatorUpdater keeps the delay
 * calculator's parameters in step. TryCalculateDelays recomputes coefficients only when a fresh
 * snapshot of calculator parameters differs from the one stored after the last calculation.
 * Pipeline configuration events are wrapped in a counted scope, so nested rebuilds raise a single
 * Changing/Changed pair. ExtractSetup and ApplySetup round-trip the whole state, and ApplySetup
 * holds back context rebuilding until its own end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.FullMatrixCapture.AmplitudeFidelity;
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Display;
using Minoza.BusinessCore.Calibration;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Probe;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.FullMatrixCapture.BoxGate;
using Minoza.Model.Inspection;
using InspectionTechnique = Minoza.Model.Inspection.InspectionTechnique;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater;
using Minoza.BusinessCore.Pipeline.Configuration;
using System.Collections.Specialized;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ParametersBackup;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using DelayCalculatorCLI;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw;
using VsaLawSetup = Minoza.BusinessCore.Setup.TotalFocusingMethod.VsaLawSetup;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    /// <summary>
    /// Represents a group of total focusing method contexts.
    /// </summary>
    public class TotalFocusingMethodContextGroup : IInternalTotalFocusingMethodContextGroup, ITotalFocusingMethodContextGroup, IContextGroup, IUltrasoundSettings, IFormationPositionsProvider, IObservablePipelineConfiguration, IDisposable, ITfmDataSourceUpdater
    {
        /// <summary>
        /// The context grid has a single row along the scan axis. UpdateContexts runs its outer
        /// loop once, so every context shares the zone's ScanOffset and the context count equals
        /// the zone's IndexOffsetCount.
        /// </summary>
        private const uint IndexCountAlongRasterScanAxis = 1;

        private readonly IInternalDataFileArea _globalDataArea;
        private readonly ConfigurationParameter _configParams;
        private readonly TotalFocusingMethodContextCollection _contexts;
        private readonly TotalFocusingMethodContextCollection _contextsRaster;
        private readonly TfmConfigurationBuilder _tfmConfigurationBuilder;
        /// <summary>
        /// Tracks whether the contexts must be rebuilt and whether their TCG curves must be kept or
        /// mirrored across that rebuild. OnComputationZoneChanged and ApplySetup mark it stale.
        /// UpdateContexts reads it and then marks it up to date.
        /// </summary>
        private readonly TfmChangesTracker _tfmChangesTracker = new TfmChangesTracker();

        /// <summary>
        /// Active pulser indices. UpdatePulsers normally rebuilds this as the consecutive range
        /// starting at FirstPulser with PulserAperture entries. ReinitializeAperture, the
        /// availability filter in UpdatePulsersFromFmc and the pulse-echo mirroring in
        /// OnReceiversChanged can swap in other lists.
        /// </summary>
        private readonly BaseUtil.Net.Collections.ObservableList<uint> _pulsers;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _pulserAperture;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _firstPulser;
        private readonly BaseUtil.Net.Collections.ObservableList<uint> _receivers;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _receiverAperture;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _firstReceiver;
        /// <summary>
        /// LastPulser and LastReceiver are derived values (first + aperture - 1), bounded 0 to 256
        /// and built without callbacks. Writing them therefore never feeds back into the pulser or
        /// receiver lists. They are refreshed whenever a list is rebuilt or an aperture changes.
        /// </summary>
        private readonly BaseUtil.Net.Value.BoundedValue<int> _lastPulser;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _lastReceiver;
        private readonly BaseUtil.Net.Value.ChoiceValue<RectificationType> _rectificationType;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _referenceContextId;
        private readonly BaseUtil.Net.Collections.ObservableList<WaveType> _waveTypesInReception;
        private readonly BaseUtil.Net.Collections.ObservableList<WaveType> _waveTypesInTransmission;
        private readonly BaseUtil.Net.Value.ObservableValue<bool> _isScattererDirectionalObservableValue;
        private readonly AimUpdater _aimUpdater;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _scattererAngle;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _numberOfPointsPerLongitudinalWavelength;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _numberOfPointsPerTransverseWavelength;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private readonly Func<ulong> _getCurrentStoppingAcquisitionConfigId;
        private readonly Func<ulong> _getCurrentNotStoppingAcquisitionConfigId;
        private readonly Sizing _sizing;
        private readonly TotalFocusingMethodGroupGain _groupGain;
        private readonly UncalibratedArea _uncalibratedArea;
        private readonly BaseUtil.Net.Collections.ObservableDictionary<WaveType, IVelocity> _velocities;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _amplitudeFidelity;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _referenceAmplitude;
        private readonly CalibrationState _calibrationState;
        private readonly ITFMCalculatorParametersBackupFactory _calculatorParametersBackupFactory;
        private readonly PhaseCoherenceConfigurationBackup _phaseCoherenceConfigurationBackupEnvelopeOn;
        private readonly PhaseCoherenceConfigurationBackup _phaseCoherenceConfigurationBackupEnvelopeOff;
        private readonly BoxGates _boxGates;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// Shared with most observable values and lists built in the constructor, so their change
        /// notifications go through one lock.
        /// </summary>
        private readonly BaseUtil.Net.Lock.INotificationLock _notificationLock;
        private readonly PciWhiteNoiseFilter _pciWhiteNoiseFilter;
        internal readonly Capabilities.DeviceCapabilities DeviceCapabilities;
        private IFullMatrixCaptureSettings _fullMatrixCaptureSettings;
        private Specimen.Specimen _specimen;
        private TotalFocusingMethodAim _aim;
        private double _probeFrequency;
        private Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ITfmCalculator _calculator;
        private TotalFocusingMethodConfiguration _currentPipelineConfiguration;
        /// <summary>
        /// Nesting depth of open pipeline-configuration scopes. Only the outermost scope raises
        /// PipelineConfigurationChanging and PipelineConfigurationChanged.
        /// </summary>
        private int _pipelineConfigScopeCounter;
        private DataArea.GroupDataArea _groupDataArea;
        /// <summary>
        /// Starts on gate A. ApplySetup and CopyConfigurationFrom write this field directly, so
        /// they do not raise DataSourceChanged.
        /// </summary>
        private TfmDataSource _dataSource = TfmDataSource.GateA;
        /// <summary>
        /// While true, UpdateContexts returns at once. ApplySetup sets it so the zone, aperture and
        /// velocity callbacks it triggers do not rebuild the contexts several times.
        /// </summary>
        private bool _isApplyingSetup = false;
        /// <summary>
        /// Set whenever amplitude-fidelity inputs change under the AutoStep strategy.
        /// UpdateComputationZone consumes it once to derive a new step, then clears it.
        /// </summary>
        private bool _shouldUpdateComputationZoneFromAmplitudeFidelity;
        /// <summary>
        /// Column IDs written by the last UpdateDataProducer. ProgramTcg sends its gain maps to
        /// these same columns, so it gives correct results only after UpdateDataProducer has run.
        /// </summary>
        private List<uint> _cachedColumnIDsForDataProgramming;
        /// <summary>
        /// Snapshot of calculator parameters taken after the last coefficient or VSA delay
        /// calculation. While it is null, AreCoefficientsUpToDate reports false.
        /// </summary>
        private ITFMCalculatorParametersBackup _calculatorParametersBackup;
        private bool _isScattererDirectionalValue;
        private double _scattererAngleValue;
        private ProbeConfigurationType _probeConfigurationType;
        private bool _isEnvelopeEnabled;
        private TfmMode _tfmMode;
        private bool _useMaterialAttenuationCoefficientsForAim;
        /// <summary>
        /// Backing store behind the FirstReceiver bounded value, which reads it through
        /// GetFirstReceiver and writes it through SetFirstReceiver. Several paths write this field
        /// directly and then call NotifyValuePropertyChanged, so the receiver list is not rebuilt
        /// through the setter.
        /// </summary>
        private int _firstReceiverValue;
        /// <summary>
        /// Guard flags. When false, UpdatePulsers or UpdateReceivers returns without touching the
        /// lists. Callers clear a flag while they set aperture and first index one after the other,
        /// then restore the saved value, so the list is rebuilt once from the final pair rather
        /// than from a mixed intermediate pair.
        /// </summary>
        private bool _needToUpdatePulsers = true;
        private bool _needToUpdateReceivers = true;
        private readonly VsaFiringLaw.VsaFiringLaw _vsaFiringLaw;
        internal TfmCalculatorParametersBase CalculatorParameters => CalculatorUpdater.TfmCalculatorParameters;
        internal TotalFocusingMethodComputationZone ComputationZoneInternal { get; }
        /// <summary>
        /// Derived from TfmMode. IsPhasedCoherenceEnabled() reads the flag held by the group gain
        /// instead. UpdateTfmMode and ApplySetup keep the two in step.
        /// </summary>
        internal bool IsPhaseCoherenceEnabled => TfmMode == TfmMode.Pci;

        /// <summary>
        /// Start as the full double range. CalculateCoefficientsDelays replaces them with the
        /// minimum and maximum times of flight taken from the computed coefficients.
        /// </summary>
        internal BaseUtil.Net.Interval.Interval IntervalTimeOfFlightInTransmission;
        internal BaseUtil.Net.Interval.Interval IntervalTimeOfFlightInReception;

        /// <summary>
        /// Evaluated on every read. Each read builds a new parameter snapshot and compares it with
        /// the stored one.
        /// </summary>
        public bool AreCoefficientsUpToDate => VerifyIfCoefficientsUpToDate();

        /// <summary>
        /// Gets an object representing the computation zone.
        /// </summary>
        public virtual ITotalFocusingMethodComputationZone ComputationZone => ComputationZoneInternal;

        /// <summary>
        /// Gets the read-only collection of contexts in the group.
        /// </summary>
        public virtual IReadOnlyList<ITotalFocusingMethodContext> Contexts => InternalContexts;

        /// <summary>
        /// Gets the collection of contexts in the group.
        /// </summary>
        public virtual ITotalFocusingMethodContextCollection ContextCollection => _contexts;

        /// <summary>
        /// Gets the read-only collection of contexts in the group (editable version).
        /// </summary>
        public IReadOnlyList<IInternalTotalFocusingMethodContext> InternalContexts => _contexts.Values
                                                               .OrderBy(c => c.ID)
                                                               .ToList();

        /// <summary>
        /// The setter goes through SetFullMatrixCaptureSettings, which moves the setup-change
        /// subscriptions from the old settings object to the new one.
        /// </summary>
        public IFullMatrixCaptureSettings FullMatrixCaptureSettings
        {
            get => _fullMatrixCaptureSettings;
            set => SetFullMatrixCaptureSettings(value);
        }

        /// <summary>
        /// Gets the data area of this group.
        /// </summary>
        public virtual IDataArea DataArea => _groupDataArea;

        /// <summary>
        /// Gets an object which identified this context group.
        /// </summary>
        public virtual GroupIdentifier GroupIdentifier { get; }

        /// <summary>
        /// Gets the identifier of this context group.
        /// </summary>
        public uint ID => GroupIdentifier.Identifier;

        /// <summary>
        /// Gets or sets a value indicating whether the material attenuation coefficients are used for the aim.
        /// </summary>
        public bool UseMaterialAttenuationCoefficientsForAim
        {
            get => _useMaterialAttenuationCoefficientsForAim;
            // True restores the specimen's material attenuation coefficients in the calculator
            // parameters, and false overrides both with zero. An aim refresh is requested only
            // when UpdateAimOnChange is set. ApplySetup writes the backing field directly and
            // skips both calculator calls.
            set
            {
                _useMaterialAttenuationCoefficientsForAim = value;
                if (value)
                {
                    CalculatorUpdater.RestoreMaterialAttenuationCoefficients(Specimen);
                }
                else
                {
                    CalculatorUpdater.OverrideMaterialAttenuationCoefficients(0.0, 0.0);
                }

                if (UpdateAimOnChange)
                {
                    RequestUpdateAim();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the envelope is enabled.
        /// </summary>
        public bool IsEnvelopeEnabled
        {
            // Reports false whenever the mode is PCI, whatever flag is stored. The stored flag is
            // kept, so leaving PCI brings the previous envelope state back. ExtractSetup saves the
            // raw stored flag.
            get => _isEnvelopeEnabled && !IsPhaseCoherenceEnabled;
            set => UpdateEnvelopeEnabled(value);
        }

        /// <summary>
        /// Gets or sets the TFM mode.
        /// </summary>
        public TfmMode TfmMode
        {
            get => _tfmMode;
            set
            {
                // Assigning the current mode does nothing and raises no event. Any other value
                // goes through UpdateTfmMode, which switches the gain's PCI flag and backs up or
                // restores TCG, before TfmModeChanged fires.
                if (_tfmMode == value)
                {
                    return;
                }

                UpdateTfmMode(value);
                TfmModeChanged?.Invoke();
            }
        }

        /// <summary>
        /// Gets the index offset.
        /// </summary>
        public IBoundedValue<double> IndexOffset { get; }

        /// <summary>
        /// Gets the pulsers.
        /// </summary>
        public BaseUtil.Net.Collections.IObservableReadOnlyList<uint> Pulsers => _pulsers;

        /// <summary>
        /// Gets the pulser aperture.
        /// </summary>
        public IBoundedValue<int> PulserAperture => _pulserAperture;

        /// <summary>
        /// Gets the first pulser.
        /// </summary>
        public IBoundedValue<int> FirstPulser => _firstPulser;

        /// <summary>
        /// Gets the receivers.
        /// </summary>
        public BaseUtil.Net.Collections.IObservableReadOnlyList<uint> Receivers => _receivers;

        /// <summary>
        /// Gets the receiver aperture.
        /// </summary>
        public IBoundedValue<int> ReceiverAperture => _receiverAperture;

        /// <summary>
        /// Gets the first receiver.
        /// </summary>
        public IBoundedValue<int> FirstReceiver => _firstReceiver;

        /// <summary>
        /// Gets the last pulser index.
        /// </summary>
        public IBoundedValue<int> LastPulser => _lastPulser;

        /// <summary>
        /// Gets the last receiver index.
        /// </summary>
        public IBoundedValue<int> LastReceiver => _lastReceiver;

        /// <summary>
        /// Gets the rectification type.
        /// </summary>
        public IChoiceValue<RectificationType> RectificationType => _rectificationType;

        /// <summary>
        /// Gets the identifier of the context shown in the Display A-scan area.
        /// </summary>
        public IBoundedValue<int> ReferenceContextId => _referenceContextId;

        /// <summary>
        /// Gets the value of the reference amplitude.
        /// </summary>
        public IBoundedValue<double> ReferenceAmplitude => _referenceAmplitude;

        /// <summary>
        /// Gets an object which maintains calibration state.
        /// </summary>
        public ICalibrationState CalibrationState => _calibrationState;

        /// <summary>
        /// Gets the inspection technique.
        /// </summary>
        public virtual InspectionTechnique InspectionTechnique { get; set; }

        /// <summary>
        /// Gets a read-only list containing the used wave types in reception.
        /// </summary>
        public BaseUtil.Net.Collections.IObservableReadOnlyList<WaveType> WaveTypesInReception => _waveTypesInReception;

        /// <summary>
        /// Gets a read-only list containing the used wave types in transmission.
        /// </summary>
        public BaseUtil.Net.Collections.IObservableReadOnlyList<WaveType> WaveTypesInTransmission => _waveTypesInTransmission;

        /// <summary>
        /// Gets the object which handles amplitudes and positions of the detected surface.
        /// </summary>
        public ITotalFocusingMethodAim Aim => _aim;

        /// <summary>
        /// Gets a value indicating whether the scatterer is directional or spherical.
        /// </summary>
        public BaseUtil.Net.Value.IObservableValue<bool> IsScattererDirectional => _isScattererDirectionalObservableValue;

        /// <summary>
        /// Gets the scatterer angle.
        /// </summary>
        public BaseUtil.Net.Value.IBoundedValue<double> ScattererAngle => _scattererAngle;

        /// <summary>
        /// Gets the number of points per longitudinal wavelength.
        /// </summary>
        public BaseUtil.Net.Value.IBoundedValue<double> NumberOfPointsPerLongitudinalWavelength => _numberOfPointsPerLongitudinalWavelength;

        /// <summary>
        /// Gets the number of points per transverse wavelength.
        /// </summary>
        public BaseUtil.Net.Value.IBoundedValue<double> NumberOfPointsPerTransverseWavelength => _numberOfPointsPerTransverseWavelength;

        /// <summary>
        /// Gets the group gain.
        /// </summary>
        public IInternalGroupGain GroupGain => _groupGain;

        IGroupGain IContextGroup.GroupGain => _groupGain;

        /// <summary>
        /// Gets the calculated pair coefficients.
        /// </summary>
        public CalculatorCoefficients PairCoefficients { get; private set; }

        /// <summary>
        /// One inner list per VSA law, with one delay per element in element order. It is filled by
        /// CalculateVsaProgrammingDelays or by ApplySetup from stored laws, and it is emptied by
        /// CalculateVsaProgrammingDelays when the capture type is not plane wave imaging.
        /// </summary>
        public List<List<double>> VsaDelays
        {
            get;
            private set;
        }

        /// <summary>
        /// Both acquisition configuration IDs are read through delegates into the configuration
        /// parameters, so each read returns the current value.
        /// </summary>
        public virtual ulong CurrentStoppingAcquisitionId => _getCurrentStoppingAcquisitionConfigId();

        public virtual ulong CurrentNotStoppingAcquisitionId => _getCurrentNotStoppingAcquisitionConfigId();

        ConfigurationBase IObservablePipelineConfiguration.CurrentConfiguration => _currentPipelineConfiguration;

        /// <summary>
        /// Gets CurrentConfiguration
        /// </summary>
        public virtual TotalFocusingMethodConfiguration CurrentConfiguration => _currentPipelineConfiguration;

        /// <summary>
        /// Gets a dictionary which represents the sound velocity for each wave type.
        /// </summary>
        public virtual BaseUtil.Net.Collections.IObservableReadOnlyDictionary<WaveType, IVelocity> Velocities => _velocities;

        /// <summary>
        /// Gets the amplitude fidelity value.
        /// </summary>
        public BaseUtil.Net.Value.IBoundedValue<double> AmplitudeFidelity => _amplitudeFidelity;

        /// <summary>
        /// Gets the white noise filter.
        /// </summary>
        public Model.UltrasoundTechnology.TotalFocusingMethod.IPciWhiteNoiseFilter PciWhiteNoiseFilter => _pciWhiteNoiseFilter;

        /// <summary>
        /// Gets the root connector identifier.
        /// </summary>
        public ConnectorIdentifier RootConnectorIdentifier
        {
            get
            {
                return _fullMatrixCaptureSettings.RootConnectorIdentifier;
            }
        }

        /// <summary>
        /// Gets the probe assembly identifier.
        /// </summary>
        public virtual ProbeAssemblyIdentifier ProbeAssemblyIdentifier
        {
            get
            {
                return _fullMatrixCaptureSettings.ProbeAssemblyIdentifier;
            }
        }

        /// <summary>
        /// Gets the group's technology.
        /// </summary>
        public virtual Technology GroupTechnology => Technology.FullMatrixCaptureUltrasound;

        /// <summary>
        /// Gets the connector technologies.
        /// </summary>
        public virtual Technology ConnectorTechnology => Technology.PhasedArrayUltrasound;

        /// <summary>
        /// Gets the interface which provides access to sizing methodologies.
        /// </summary>
        public ISizing Sizing => _sizing;
        /// <summary>
        /// Taken from the last built pipeline configuration, not from the live contexts. A context
        /// rebuild is visible here only after NotifyPipelineConfigurationChanged or
        /// ForceRaisePipelineConfigurationChanged has rebuilt that configuration.
        /// </summary>
        public IReadOnlyDictionary<uint, FoundationCLI.Geometry3D.LineSegment> ContextPositions => CurrentConfiguration.ContextPositions;

        /// <summary>
        /// Null until UpdateContextPositionsRasterAtIndex first runs. After that it holds the
        /// positions of the raster context collection for the last index position given.
        /// </summary>
        public IReadOnlyDictionary<uint, FoundationCLI.Geometry3D.LineSegment> ContextPositionsRaster { get; private set; }

        /// <summary>
        /// When false, changes to wave types, scatterer settings, attenuation usage, the VSA law
        /// and the matrix capture type leave the aim alone. UpdatePulsers and UpdateReceivers
        /// request aim updates regardless of this flag.
        /// </summary>
        internal bool UpdateAimOnChange { get; set; }

        internal ITfmCalculatorUpdater CalculatorUpdater { get; set; }

        internal Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ITfmCalculator Calculator
        {
            get
            {
                return _calculator;
            }

            // The aim updater is given the same calculator instance, so aim computations and
            // coefficient computations share it.
            set
            {
                _calculator = value;
                _aimUpdater.Calculator = value;
            }
        }

        internal IInternalTotalFocusingMethodGroupGain InternalGroupGain => _groupGain;

        /// <summary>
        /// Gets the associated specimen for this group.
        /// </summary>
        public ISpecimen Specimen => _specimen;

        /// <summary>
        /// Gets a list of both gates.
        /// </summary>
        public IReadOnlyList<Model.UltrasoundTechnology.Gate.IBoxGate> Gates => _boxGates.Gates;

        /// <summary>
        /// Gets the box gate A.
        /// </summary>
        public Model.UltrasoundTechnology.Gate.IBoxGate GateA => _boxGates.GateA;

        /// <summary>
        /// Gets the box gate B.
        /// </summary>
        public Model.UltrasoundTechnology.Gate.IBoxGate GateB => _boxGates.GateB;

        public IEditableBoxGate EditableBoxGateA => _boxGates.GateA;

        public IEditableBoxGate EditableBoxGateB => _boxGates.GateB;

        /// <summary>
        /// Gets the box gates.
        /// </summary>
        public BoxGates BoxGates => _boxGates;

        /// <summary>
        /// Gets the uncalibrated area.
        /// </summary>
        public Model.UltrasoundTechnology.Calibration.IUncalibratedArea UncalibratedArea => _uncalibratedArea;

        /// <summary>
        /// Gets the uncalibrated area (editable version).
        /// </summary>
        public IEditableUncalibratedArea EditableUncalibratedArea => _uncalibratedArea;

        /// <summary>
        /// Gets the internal calibration state.
        /// </summary>
        public Calibration.IInternalCalibrationState InternalCalibrationState => _calibrationState;

        /// <summary>
        /// Gets the formation type.
        /// </summary>
        public FormationType FormationType => FormationType.TotalFocusingMethod;

        /// <summary>
        /// Gets the number of contexts in the group.
        /// </summary>
        public int ContextsCount => Contexts.Count;

        /// <summary>
        /// Gets if the beam positioning scan offset is editable.
        /// </summary>
        public bool CanEditBeamPositioningScanOffset()
        {
            return false;
        }

        /// <summary>
        /// Gets the precision of the scan offset.
        /// </summary>
        public double GetScanOffsetPrecision()
        {
            return 0.01;
        }

        public IEditableVsaFiringLaw EditableVsaFiringLaw => _vsaFiringLaw;

        public IVsaFiringLaw VsaFiringLaw => _vsaFiringLaw;

        public MatrixCaptureType MatrixCaptureType => _fullMatrixCaptureSettings.MatrixCaptureType;

        /// <summary>
        /// Assigning the current value is ignored. Any other value raises DataSourceChanged and
        /// then a setup-changed notification.
        /// </summary>
        public TfmDataSource DataSource
        {
            get => _dataSource;
            set
            {
                if(value == _dataSource)
                {
                    return;
                }

                _dataSource = value;
                DataSourceChanged?.Invoke(value);
                _setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }

        public ICurrentColumnUpdater CurrentColumnUpdater { get; set; }

        public event EventHandler ComputationZoneChanged;

        public event Action<TfmDataSource> DataSourceChanged;

        public event Action TfmModeChanged;

        public event Action FullMatrixCaptureSettingsChanged;

        public event ConfigurationChangeHandler PipelineConfigurationChanging;
        public event ConfigurationChangeHandler PipelineConfigurationChanged;

        internal event EventHandler ContextQuantityChanged;

        internal event EventHandler VelocitiesChanged;

        internal event EventHandler PulsersChanged;

        internal event EventHandler ReceiversChanged;

        /// <summary>
        /// Gates are bound to the zone along the index axis only for raster inspections.
        /// OnInspectionTypeChanged pushes this value to the gates again when the inspection type
        /// changes.
        /// </summary>
        private bool BindGateToZoneInIndex => _globalDataArea.InspectionType == InspectionType.Raster;

        /// <summary>
        /// Builds only the configuration builder and a gate set with no setup-changed raiser or
        /// data-source updater. All other fields stay unset.
        /// </summary>
        internal TotalFocusingMethodContextGroup(ITotalFocusingMethodComputationZone computationZone)
        {
            _tfmConfigurationBuilder = new TfmConfigurationBuilder(this);
            _boxGates = new BoxGates(computationZone, setupChangedEventRaiser: null, tfmDataSourceUpdater: null, bindIndexToZone: false, State.Setup);
        }

        internal TotalFocusingMethodContextGroup(
            GroupIdentifier groupId,
            ConfigurationParameter configParam,
            IInternalDataFileArea dataArea,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            Capabilities.DeviceCapabilities deviceCapabilities,
            IFullMatrixCaptureSettings fullMatrixCaptureSettings,
            BaseUtil.Net.Lock.INotificationLock notificationLock,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            Fmc.ComputationZoneUpdateStrategy strategy,
            Specimen.Specimen specimen,
            IProbePositioning probePositioning,
            double probeFrequency,
            State currentState,
            ProbeConfigurationType probeConfigurationType,
            bool disableCalculatorServices = true)
        {
            // The specimen and the notification lock are mandatory: a null for either throws
            // ArgumentNullException before any other state is built.
            _specimen = specimen ?? throw new ArgumentNullException(nameof(specimen));
            _notificationLock = notificationLock ?? throw new ArgumentNullException(nameof(notificationLock));
            _globalDataArea = dataArea;
            _tfmConfigurationBuilder = new TfmConfigurationBuilder(this);

            _configParams = configParam;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _probeFrequency = probeFrequency;
            _probeConfigurationType = probeConfigurationType;
            _fullMatrixCaptureSettings = fullMatrixCaptureSettings;
            GroupIdentifier = groupId;
            DeviceCapabilities = deviceCapabilities;
            _shouldUpdateComputationZoneFromAmplitudeFidelity = true;
            _isEnvelopeEnabled = true;

            var tfmCapabilities = DeviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities;
            var progSetup = configParam.DataProgramming.Capabilities.Constraints;
            // Throws NotSupportedException unless the probe skew is 90 or 270 degrees, so a group
            // cannot be built for any other skew.
            GetTransformation(probePositioning, specimen, out var translationAlongScanAxis, out var translationAlongIndexAxis, out var rotation);

            // The zone receives two callbacks into this group. GetComputationZoneStatus may adjust
            // the step and compute delays on demand. OnComputationZoneChanged marks contexts stale
            // and clears TCG when the zone changes.
            ComputationZoneInternal = new TotalFocusingMethodComputationZone(
                progSetup,
                deviceCapabilities,
                _notificationLock,
                strategy,
                specimen,
                translationAlongScanAxis,
                rotation,
                GetComputationZoneStatus,
                zone => OnComputationZoneChanged(zone));

            TfmCalculatorUpdater.Factory.DisableCalculatorServices(disableCalculatorServices);
            // The calculator updater must exist before the pulser and receiver lists are seeded
            // below, because ChangePulsers and ChangeReceivers push the active elements to it.
            CalculatorUpdater = TfmCalculatorUpdater.Factory.Create(specimen);
            IndexOffset = probePositioning.IndexOffset;

            // The cast to the concrete settings type throws InvalidCastException for any other
            // IFullMatrixCaptureSettings implementation. First() throws when no pulser is
            // available.
            var firstPulser = (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers.First();
            // The aperture starts at its maximum, which is the smaller of the capability bound for
            // the current capture type and the number of available pulsers. Example: a bound of 64
            // with 128 available pulsers gives 64.
            _pulserAperture = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null)
                                .SetValue(GetMaxPulserAperture())
                                .SetCallback(OnPulserApertureChanged)
                                .SetFullBoundary(1, GetMaxPulserAperture())
                                .BuildResult("TotalFocusingMethodContextGroup.PulserAperture");
            // FirstPulser ranges from the first available pulser to the last available pulser + 1
            // - aperture, so the whole range stays inside the available set. Example: pulsers 0 to
            // 127 with aperture 64 allow a first pulser of 0 to 64, and first 64 covers 64 to 127.
            _firstPulser = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null)
                                .SetValue(firstPulser)
                                .SetCallback(OnFirstPulserChanged)
                                .SetFullBoundary(firstPulser, GetMaxFirstPulser())
                                .BuildResult("TotalFocusingMethodContextGroup.FirstPulser");
            _lastPulser = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null)
                                .SetDelegatedBoundary(() => 0, () => 256)
                                .SetValue(GetLastPulserValue())
                                .BuildResult();

            _receiverAperture = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null)
                                .SetValue(GetMaxReceiverAperture())
                                .SetReadOnly(true)
                                .SetCallback(OnReceiverApertureChanged)
                                .SetFullBoundary(1, GetMaxReceiverAperture())
                                .BuildResult("TotalFocusingMethodContextGroup.ReceiverAperture");
            // Must be set before FirstReceiver is built, because that value reads and writes this
            // field through GetFirstReceiver and SetFirstReceiver.
            _firstReceiverValue = GetMinimumFirstReceiver();
            // The bounds are recomputed on each query from the available receivers and the current
            // receiver aperture. Both receiver values start read-only, and SetInspectionTechnique
            // and ApplySetup unlock them only when receivers are editable and the technique is not
            // pulse-echo.
            _firstReceiver = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null)
                                  .SetValue(GetFirstReceiver, SetFirstReceiver)
                                  .SetReadOnly(true)
                                  .SetDelegatedBoundary(GetMinimumFirstReceiver, GetMaxFirstReceiver)
                                  .BuildResult("TotalFocusingMethodContextGroup.FirstReceiver");
            _lastReceiver = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null)
                                .SetDelegatedBoundary(() => 0, () => 256)
                                .SetValue(GetLastReceiverValue())
                                .BuildResult();

            _pulsers = new BaseUtil.Net.Collections.LocalObservableList<uint>(_notificationLock);
            _receivers = new BaseUtil.Net.Collections.LocalObservableList<uint>(_notificationLock);
            // Seeded without events. Passing false skips receiver mirroring, PulsersChanged and
            // RequestUpdateAim, which needs the aim and the wave-type lists that are built further
            // down.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value, false);
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value, false);

            _rectificationType =
                new BaseUtil.Net.Value.Builder.ChoiceValueBuilder<RectificationType>
                ()
                {
                    NotificationLock = _notificationLock
                }
                .SetValue(Model.UltrasoundTechnology.RectificationType.NoRectification)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(RectificationType)).Cast<RectificationType>())
                .BuildResult("TotalFocusingMethodContextGroup.RectificationType");


            // The reference context ID is bounded from 0 to the zone's index count as it is at
            // construction. Nothing in this class changes that boundary afterwards.
            var indexOffsetCount = ComputationZoneInternal.IndexOffsetCount.Value;
            _referenceContextId = new BaseUtil.Net.Value.Builder.BoundedValueBuilder<int>()
                {
                    NotificationLock = _notificationLock
                }
                .SetFullBoundary(0, indexOffsetCount)
                .SetValue(0)
                .BuildResult("TotalFocusingMethodContextGroup.ReferenceContextId");
            // The gain takes its PCI flag from the TfmMode held at this point, before any setup is
            // applied.
            _groupGain = TotalFocusingMethodGroupGain.Create(
                tfmCapabilities.GainResolution,
                _configParams,
                GroupIdentifier,
                _notificationLock,
                currentState,
                IsPhaseCoherenceEnabled);
            // The velocity dictionary starts empty and SetMaterial fills it. With the technique
            // set to pulse-echo just below, UpdateWaveTypes seeds longitudinal in both directions
            // without needing any velocity.
            _velocities = new BaseUtil.Net.Collections.ObservableDictionary<WaveType, IVelocity>();
            _waveTypesInReception = new BaseUtil.Net.Collections.LocalObservableList<WaveType>(_notificationLock);
            _waveTypesInTransmission = new BaseUtil.Net.Collections.LocalObservableList<WaveType>(_notificationLock);
            InspectionTechnique = InspectionTechnique.PulseEcho;
            UpdateWaveTypes(true);
            // Read-only outputs of UpdateNumberOfPointsPerWavelength, bounded by the capability's
            // index-count upper boundary with a 0.1 resolution.
            _numberOfPointsPerLongitudinalWavelength = new BaseUtil.Net.Value.Builder.BoundedValueBuilder<double>()
                                                       .SetUnitType(BaseUtil.Net.Unit.UnitType.None)
                                                       .SetFullBoundary(0.0, (double)tfmCapabilities.CountInIndexComputationZoneInterval.UpperBoundary)
                                                       .SetValue(0.0)
                                                       .SetFixedResolution(0.1)
                                                       .SetReadOnly(true)
                                                       .BuildResult("TotalFocusingMethodContextGroup.NumberOfPointsPerLongitudinalWavelength");
            _numberOfPointsPerTransverseWavelength = new BaseUtil.Net.Value.Builder.BoundedValueBuilder<double>()
                                                     .SetUnitType(BaseUtil.Net.Unit.UnitType.None)
                                                     .SetFullBoundary(0.0, (double)tfmCapabilities.CountInIndexComputationZoneInterval.UpperBoundary)
                                                     .SetValue(0.0)
                                                     .SetFixedResolution(0.1)
                                                     .SetReadOnly(true)
                                                     .BuildResult("TotalFocusingMethodContextGroup.NumberOfPointsPerLongitudinalWavelength");
            // The reference amplitude is a percentage between 1 and 100, starting at 80, with a
            // 0.1 resolution.
            _referenceAmplitude = new BaseUtil.Net.Value.Builder.BoundedValueBuilder<double>()
                {
                    NotificationLock = notificationLock,
                }
                .SetUnitType(BaseUtil.Net.Unit.UnitType.Percent)
                .SetFullBoundary(1.0, 100.0)
                .SetFixedResolution(0.1)
                .SetValue(80.0)
                .BuildResult("TotalFocusingMethodContextGroup.ReferenceAmplitude");

            _pciWhiteNoiseFilter = new PciWhiteNoiseFilter(_fullMatrixCaptureSettings.Pulsers, _fullMatrixCaptureSettings.Receivers);

            // Two collections are kept. The main collection holds the contexts used for
            // programming, setup and TCG. The raster collection only feeds ContextPositionsRaster.
            _contexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);
            _contextsRaster = new TotalFocusingMethodContextCollection(deviceCapabilities);
            UpdateContexts();

            // Neither interval restricts anything until the first CalculateCoefficientsDelays call
            // replaces it.
            IntervalTimeOfFlightInTransmission = new BaseUtil.Net.Interval.Interval(Double.MinValue, Double.MaxValue);
            IntervalTimeOfFlightInReception = new BaseUtil.Net.Interval.Interval(Double.MinValue, Double.MaxValue);

            // With calculator services enabled, the aim is built from the calculator's aim grid
            // and linked to its updater. When they are disabled, _aim stays null and the updater
            // receives a null aim. UpdateWedgeInformation, SetSpecimen and MoveAim check for that.
            if (!disableCalculatorServices)
            {
                CreateAim();
                _aimUpdater = new AimUpdater(this, Calculator, _aim, probePositioning);
                _aim.Updater = _aimUpdater;
            }
            else
            {
                _aimUpdater = new AimUpdater(this, Calculator, _aim, probePositioning);
            }

            _isScattererDirectionalValue = false;
            // Uses a delegated get and set, so each assignment runs SetScattererDirectional, which
            // may request an aim update.
            _isScattererDirectionalObservableValue = new BaseUtil.Net.Value.Builder.ObservableValueBuilder<bool>()
                {
                    NotificationLock = _notificationLock
                }
                .SetValue(() => _isScattererDirectionalValue, SetScattererDirectional)
                .BuildResult(
                    "IsScattererDirectional in " + nameof(TotalFocusingMethodContextGroup) + " ctor");
            _scattererAngleValue = 0.0;
            // The angle is bounded from -180 to 180 degrees with a 0.1 resolution. Assignments go
            // through SetScattererAngle, which requests an aim update only for a directional
            // scatterer.
            _scattererAngle = new BaseUtil.Net.Value.Builder.BoundedValueBuilder<double>()
                                        .SetUnitType(BaseUtil.Net.Unit.UnitType.Degree)
                                        .SetFullBoundary(-180.0, 180.0)
                                        .SetValue(() => _scattererAngleValue, SetScattererAngle)
                                        .SetFixedResolution(0.1)
                                        .BuildResult("TotalFocusingMethodContextGroup.ScattererAngle");

            // Read-only to callers. UpdateAmplitudeFidelity briefly lifts the read-only flag to
            // write each newly computed value.
            _amplitudeFidelity = new BaseUtil.Net.Value.Builder.BoundedValueBuilder<double>()
                                    {
                                        NotificationLock = _notificationLock
                                    }
                                    .SetValue(0.0)
                                    .SetReadOnly(true)
                                    .SetUnitType(BaseUtil.Net.Unit.UnitType.Decibel)
                                    .BuildResult("TotalFocusingMethodContextGroup.AmplitudeFidelity");
            _cachedColumnIDsForDataProgramming = new List<uint>();
            _calibrationState = new CalibrationState(_configParams, null, null, null, null, null, null, GroupGain);

            _sizing = new Sizing(Model.UltrasoundTechnology.Technology.FullMatrixCaptureUltrasound, null, null, _rectificationType.Value, null, ReferenceAmplitude, null, FormationType);
            // With services enabled the backup factory snapshots this group's calculator
            // parameters. Otherwise a null-object factory is used in its place.
            _calculatorParametersBackupFactory = CreateCalculatorParametersBackupFactory(disableCalculatorServices);

            _getCurrentStoppingAcquisitionConfigId = () => _configParams.GetCurrentStoppingAcquisitionConfigurationId();
            _getCurrentNotStoppingAcquisitionConfigId = () => _configParams.GetCurrentNotStoppingAcquisitionConfigurationId();
            _groupDataArea = new GroupDataArea(
                dataArea,
                probePositioning.ScanOffset,
                probePositioning.IndexOffset,
                () => 0);

            // The first pipeline configuration is built here, after the contexts exist. It is not
            // raised as an event.
            _currentPipelineConfiguration = _tfmConfigurationBuilder.CreatePipelineConfiguration();
            // Gates are created against the zone, with index binding when the inspection is
            // raster, and with this group as their data-source updater.
            _boxGates = new BoxGates(ComputationZoneInternal, _setupChangedEventRaiser, this, BindGateToZoneInIndex, currentState);
            _uncalibratedArea = new UncalibratedArea(ComputationZoneInternal);

            // Every change to the VSA firing law pushes the new law to the calculator and, when
            // UpdateAimOnChange is set, refreshes the aim.
            _vsaFiringLaw = new VsaFiringLaw.VsaFiringLaw(_fullMatrixCaptureSettings.GetMaximumFiringLawQuantity(), UpdateVsaCalculatorParametersAndUpdateAim);

            _phaseCoherenceConfigurationBackupEnvelopeOn = new PhaseCoherenceConfigurationBackup();
            _phaseCoherenceConfigurationBackupEnvelopeOff = new PhaseCoherenceConfigurationBackup();
            VsaDelays = new List<List<double>>();
            // Both PCI backups start empty: TCG not calibrated, the default uncalibrated area of
            // the current zone, and no sizing curves. Restoring one of them therefore clears TCG.
            ClearPhaseCoherenceBackup(_phaseCoherenceConfigurationBackupEnvelopeOn);
            ClearPhaseCoherenceBackup(_phaseCoherenceConfigurationBackupEnvelopeOff);

            // Subscriptions are made last, once every observed value exists, so building the group
            // raises no setup-changed notifications through them.
            SubscribeToInputChanges();
        }

        /// <summary>
        /// Get if the phased coherence is enabled.
        /// </summary>
        public bool IsPhasedCoherenceEnabled()
        {
            // Reads the PCI flag held by the group gain. That flag is set by UpdateTfmMode,
            // ApplySetup and CopyConfigurationFrom, not by the TfmMode field.
            return _groupGain.IsPhaseCoherenceEnabled;
        }

        /// <summary>
        /// Updates the TFM in the data producer tasks.
        /// </summary>
        /// <param name="firstColumnId">ID of the first column of the TFM group.</param>
        /// <returns>IDs associated with the TFM group.</returns>
        public List<uint> UpdateDataProducer(uint firstColumnId)
        {
            // Replaces the cached column list. Each context is programmed at column firstColumnId
            // + contextId, in ascending ID order. The coefficients come from the context yielded
            // by the rotation-ordered enumerator. Example: contexts 0 to 3 at rotation 180 program
            // context 0 with the coefficients of context 3, and context 1 with those of context 2.
            _cachedColumnIDsForDataProgramming = new List<uint>();

            var receivers = new HashSet<uint>(Receivers);
            var orderedContextIDKeys = ContextCollection.Keys.OrderBy(k => k);
            var enumeratorContextIdForCoeff = OrderContextIDsFromRotation(ContextCollection, ComputationZoneInternal.Rotation).GetEnumerator();

            // Firing IDs are the pulser indices in TFM. In plane wave imaging they are the beam
            // numbers 0 to BeamQuantity - 1 of the VSA firing law.
            var firingIds = GetFiringIds();

            foreach (var contextId in orderedContextIDKeys)
            {
                ProgramContext(firstColumnId, contextId, enumeratorContextIdForCoeff, firingIds, receivers, _cachedColumnIDsForDataProgramming);
            }
            return _cachedColumnIDsForDataProgramming;
        }

        public void UpdateDataSource()
        {
            // Switches to all data through the property setter, which raises its events, only when
            // gate A is off. An enabled gate A leaves the source unchanged.
            if (!GateA.Enabled)
            {
                DataSource = TfmDataSource.All;
            }
        }

        /// <summary>
        /// Extracts the TFM context group setup from this instance of TFM context group.
        /// </summary>
        /// <returns>The extracted data.</returns>
        public TotalFocusingMethodContextGroupSetups ExtractSetup()
        {
            // Rebuilds stale contexts first so the context setups below match the current zone.
            UpdateContexts();
            // FirstReceiver is stored from the raw backing field and IsEnvelopeEnabled from the
            // raw flag, so a PCI setup still keeps the envelope state to return to. VSA data is
            // written only for plane wave imaging, and the white noise filter counts as enabled
            // only in PCI.
            return new TotalFocusingMethodContextGroupSetups
            {
                Identifier = (int)ID,
                IndexOffset = IndexOffset.Value,
                ContextSetups = _contexts.Values.Select(context => context.ExtractSetup()).ToList(),
                ComputationZoneSetup = ComputationZoneInternal.ExtractSetup(),
                HasAReferenceGain = _groupGain.ExtractHasReferenceGain(),
                ReferenceGain = GroupGain.ReferenceGain.Value,
                FullMatrixCaptureSettingsIdentifier = (int)_fullMatrixCaptureSettings.ID,
                FirstPulser = _firstPulser.Value,
                PulserAperture = _pulserAperture.Value,
                FirstReceiver = _firstReceiverValue,
                ReceiverAperture = _receiverAperture.Value,
                RectificationType = SetupEnumsConverter.Convert(_rectificationType.Value),
                WaveTypesInTransmission = _waveTypesInTransmission.Select(SetupEnumsConverter.Convert).ToList(),
                WaveTypesInReception = _waveTypesInReception.Select(SetupEnumsConverter.Convert).ToList(),
                InspectionTechnique = SetupEnumsConverter.Convert(InspectionTechnique),
                Gain = _groupGain.ExtractAcquisitionGain(),
                SoftGain = GroupGain.SoftGain.Value,
                SoundVelocities = _velocities.Select(v =>
                                        new SoundVelocitySetup
                                        {
                                            WaveType = SetupEnumsConverter.Convert(v.Key),
                                            TotalVelocity = v.Value.TotalVelocity.Value
                                        })
                    .ToList(),
                ScattererAngle = _scattererAngle.Value,
                IsScattererDirectional = IsScattererDirectional.Value,
                ComplianceSetup = _sizing.InternalCompliance.ExtractSetup(),
                ReferenceAmplitude = _referenceAmplitude.Value,
                IsTcgCalibrated = _calibrationState.TimeCorrectedGainCalibrated.Value,
                UncalibratedArea = _uncalibratedArea.ExtractSetup(),
                GateSetups = _boxGates.ExtractSetup(),
                DataSource = SetupEnumsConverter.Convert(_dataSource),
                PhaseCoherenceBackupEnvelopeOn = _phaseCoherenceConfigurationBackupEnvelopeOn.ExtractSetup(),
                PhaseCoherenceBackupEnvelopeOff = _phaseCoherenceConfigurationBackupEnvelopeOff.ExtractSetup(),
                VsaFiringLaw = _fullMatrixCaptureSettings.MatrixCaptureType == Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType.PlaneWaveImaging ? _vsaFiringLaw.ExtractSetup() : null,
                VsaLaws = _fullMatrixCaptureSettings.MatrixCaptureType == Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType.PlaneWaveImaging ? ConvertVsaDelaysToLaws(VsaDelays) : null,
                WhiteNoiseFilterEnabled = IsPhaseCoherenceEnabled && PciWhiteNoiseFilter.IsEnabled,
                WhiteNoiseFilterQuantile = PciWhiteNoiseFilter.Quantile,
                TfmMode = SetupEnumsConverter.Convert(TfmMode),
                IsEnvelopeEnabled = _isEnvelopeEnabled,
                UseMaterialAttenuationCoefficientsForAim = _useMaterialAttenuationCoefficientsForAim
            };
        }

        /// <summary>
        /// Apply the specified setup on this context.
        /// </summary>
        /// <param name="newSetup">Newly applied setup.</param>
        public void ApplySetup(TotalFocusingMethodContextGroupSetups newSetup)
        {
            // Blocks UpdateContexts while the steps below fire zone, aperture and velocity
            // callbacks. The flag is cleared just before the single UpdateContexts call near the
            // end.
            _isApplyingSetup = true;
            // Only wave types already present in the velocity dictionary are updated, so setup
            // entries for other wave types are ignored.
            ApplyVelocitySetups(newSetup.SoundVelocities);
            ComputationZoneInternal.ApplySetup(newSetup.ComputationZoneSetup);
            _rectificationType.SetValue(SetupEnumsConverter.Convert(newSetup.RectificationType));
            InspectionTechnique = SetupEnumsConverter.Convert(newSetup.InspectionTechnique);

            // Both guards are cleared while aperture and first index are set one after the other,
            // so no list is built from a mixed pair. Both lists are then rebuilt once, without
            // events, from the final values.
            _needToUpdatePulsers = false;
            _pulserAperture.SetValue(newSetup.PulserAperture);
            _firstPulser.SetValue(newSetup.FirstPulser);
            _needToUpdatePulsers = true;
            _needToUpdateReceivers = false;
            _receiverAperture.SetValue(newSetup.ReceiverAperture);
            _firstReceiver.SetValue(newSetup.FirstReceiver);
            _needToUpdateReceivers = true;

            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value, false);
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value, false);

            // Clearing and refilling each list raises collection changes, and each change raises a
            // setup-changed notification.
            _waveTypesInTransmission.Clear();
            _waveTypesInTransmission.AddRange(newSetup.WaveTypesInTransmission.Select(SetupEnumsConverter.Convert));
            _waveTypesInReception.Clear();
            _waveTypesInReception.AddRange(newSetup.WaveTypesInReception.Select(SetupEnumsConverter.Convert));

            // The gain takes its PCI flag from the setup's mode. The TfmMode field is set further
            // down without going through UpdateTfmMode.
            _groupGain.ApplySetup(newSetup.Gain, newSetup.HasAReferenceGain, newSetup.ReferenceGain, newSetup.TfmMode == Setup.Enums.TfmMode.Pci);
            GroupGain.SetSoftGain(newSetup.SoftGain);

            IsScattererDirectional.Value = newSetup.IsScattererDirectional;
            _scattererAngle.SetValue(newSetup.ScattererAngle);
            _referenceAmplitude.SetValue(newSetup.ReferenceAmplitude);
            // Recomputed here because the velocities above may have changed. The zone step, loaded
            // just before, is the divisor.
            UpdateNumberOfPointsPerWavelength();

            _sizing.InternalCompliance.ApplySetup(newSetup.ComplianceSetup);

            // Marks the contexts stale, with no skew flip, so the UpdateContexts call after the
            // flag is cleared actually rebuilds them.
            _tfmChangesTracker.SetContextsAreNotUpToDate(skewWasFlipped: false);
            // Keeps UpdateComputationZone from replacing the step that was just loaded from the
            // setup.
            _shouldUpdateComputationZoneFromAmplitudeFidelity = false;
            _firstReceiver.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == InspectionTechnique.PulseEcho;
            _receiverAperture.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == InspectionTechnique.PulseEcho;
            _calibrationState.SetTimeCorrectedGainCalibrated(newSetup.IsTcgCalibrated);
            _uncalibratedArea.ApplySetup(newSetup.UncalibratedArea);
            _boxGates.ApplySetup(newSetup.GateSetups, BindGateToZoneInIndex, areGatesInitializedToDefaultValues: true);
            // These three fields are written directly: no DataSourceChanged, no TfmModeChanged and
            // no TCG backup or restore runs.
            _dataSource = SetupEnumsConverter.Convert(newSetup.DataSource);
            _tfmMode = SetupEnumsConverter.Convert(newSetup.TfmMode);
            _isEnvelopeEnabled = newSetup.IsEnvelopeEnabled;

            // Computed after the mode and envelope flag are restored, because both are inputs to
            // the fidelity parameters.
            UpdateAmplitudeFidelity();
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                _vsaFiringLaw.ApplySetup(newSetup.VsaFiringLaw);
                // ConvertLawsToVsaDelays keeps only each element's delay, in list order. The
                // stored element index and state are not used.
                VsaDelays = ConvertLawsToVsaDelays(newSetup.VsaLaws);
            }
            _isApplyingSetup = false;
            UpdateContexts();

            // TCG curves are applied only after the rebuild. They are paired with contexts by
            // position, and if the setup holds a different number of curves from the number of
            // contexts, all TCG is cleared instead.
            ApplyTcgFromSetup(newSetup.ContextSetups.Select((TotalFocusingMethodContextSetup contextSetup) => contextSetup.SizingCurve).ToArray());
            _phaseCoherenceConfigurationBackupEnvelopeOn.ApplySetup(newSetup.PhaseCoherenceBackupEnvelopeOn);
            _phaseCoherenceConfigurationBackupEnvelopeOff.ApplySetup(newSetup.PhaseCoherenceBackupEnvelopeOff);

            PciWhiteNoiseFilter.IsEnabled = newSetup.WhiteNoiseFilterEnabled;
            PciWhiteNoiseFilter.Quantile = newSetup.WhiteNoiseFilterQuantile;
            // The backing field is set directly, so the calculator's attenuation coefficients are
            // not restored or overridden here.
            _useMaterialAttenuationCoefficientsForAim = newSetup.UseMaterialAttenuationCoefficientsForAim;
        }

        public void CopyConfigurationFrom(TotalFocusingMethodContextGroup otherGroup)
        {
            // The grid for delays is refreshed right after copying the zone, because later steps
            // such as SetWaveTypes push ray data against it.
            ComputationZoneInternal.CopyFrom(otherGroup.ComputationZone);
            UpdateGridInformationForDelays();
            _rectificationType.SetValue(otherGroup.RectificationType.Value);
            IsScattererDirectional.Value = otherGroup.IsScattererDirectional.Value;
            if (IsScattererDirectional.Value)
            {
                _scattererAngle.SetValue(otherGroup.ScattererAngle.Value);
            }
            // The data source is copied without raising DataSourceChanged. Receiver read-only
            // flags follow only the inspection technique here.
            _dataSource = otherGroup.DataSource;
            InspectionTechnique = otherGroup.InspectionTechnique;
            _receiverAperture.IsReadOnly = InspectionTechnique == InspectionTechnique.PulseEcho;
            _firstReceiver.IsReadOnly = InspectionTechnique == InspectionTechnique.PulseEcho;
            _needToUpdatePulsers = false;
            _pulserAperture.SetValue(otherGroup.PulserAperture.Value);
            _firstPulser.SetValue(otherGroup.FirstPulser.Value);
            _needToUpdatePulsers = true;
            _needToUpdateReceivers = false;
            _receiverAperture.SetValue(otherGroup.ReceiverAperture.Value);
            _needToUpdateReceivers = true;
            // The first receiver is written to the backing field and only notified, so
            // SetFirstReceiver does not rebuild receivers before the receiver aperture is final.
            _firstReceiverValue = otherGroup.FirstReceiver.Value;
            _firstReceiver.NotifyValuePropertyChanged();

            _referenceAmplitude.SetValue(otherGroup.ReferenceAmplitude.Value);
            // Both lists are rebuilt with events, so in pulse-echo the receivers are mirrored from
            // the pulsers and an aim update is requested.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value);
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
            SetWaveTypes(otherGroup.WaveTypesInTransmission, otherGroup.WaveTypesInReception);
            UpdateRayInformation();

            // The mode is copied into the field directly. The gain's PCI flag comes from the other
            // group's gain through ApplySetup below, and the white noise filter values are copied
            // only when that flag is set.
            _tfmMode = otherGroup.TfmMode;
            var isPhaseCoherenceEnabled = otherGroup.IsPhasedCoherenceEnabled();

            if (isPhaseCoherenceEnabled)
            {
                _pciWhiteNoiseFilter.CopyValuesFrom(otherGroup.PciWhiteNoiseFilter);
            }

            _groupGain.ApplySetup(otherGroup.InternalGroupGain.ExtractAcquisitionGain(), otherGroup.InternalGroupGain.ExtractHasReferenceGain(), otherGroup.GroupGain.ReferenceGain.Value, isPhaseCoherenceEnabled);

            // Contexts are recreated for this group with the other group's IDs and offsets, each
            // carrying the other context's setup.
            SwapContexts(otherGroup.Contexts);

            _sizing.InternalCompliance.ApplySetup(otherGroup._sizing.InternalCompliance.ExtractSetup());

            _tfmChangesTracker.CopyFrom(otherGroup._tfmChangesTracker);

            _shouldUpdateComputationZoneFromAmplitudeFidelity = otherGroup._shouldUpdateComputationZoneFromAmplitudeFidelity;
            _calibrationState.SetTimeCorrectedGainCalibrated(otherGroup.CalibrationState.TimeCorrectedGainCalibrated.Value);
            _uncalibratedArea.ApplySetup(otherGroup.EditableUncalibratedArea.ExtractSetup());
            _boxGates.ApplySetup(otherGroup.BoxGates.ExtractSetup(), BindGateToZoneInIndex, otherGroup.BoxGates.AreGatesInitializedToDefaultValues);
            _phaseCoherenceConfigurationBackupEnvelopeOn.CopyFrom(otherGroup._phaseCoherenceConfigurationBackupEnvelopeOn);
            _phaseCoherenceConfigurationBackupEnvelopeOff.CopyFrom(otherGroup._phaseCoherenceConfigurationBackupEnvelopeOff);
            // The pipeline configuration is rebuilt without raising PipelineConfigurationChanging
            // or PipelineConfigurationChanged.
            _currentPipelineConfiguration = _tfmConfigurationBuilder.CreatePipelineConfiguration();
        }

        public void SetWaveTypes(IReadOnlyList<WaveType> waveTypesInTransmission, IReadOnlyList<WaveType> waveTypesInReception)
        {
            // After the swap the order is: push ray data, recompute fidelity while clearing TCG
            // and both PCI backups, fit the zone limits to the specimen, and optionally refresh
            // the aim.
            _waveTypesInTransmission.Swap(waveTypesInTransmission);
            _waveTypesInReception.Swap(waveTypesInReception);
            UpdateRayInformation();
            OnTFMAmplitudeFidelityParamsChanged(clearTcg: true);
            ComputationZoneInternal.AdjustZoneLimits(_specimen);
            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        /// <summary>
        /// Points per wavelength and fidelity are recomputed, clearing TCG, on every longitudinal
        /// velocity change. The calculator and VelocitiesChanged are involved only when
        /// longitudinal waves are used in transmission or reception.
        /// </summary>
        protected void OnLongitudinalVelocityChanged(object sender, EventArgs args)
        {
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged(clearTcg: true);

            if (_waveTypesInTransmission.Contains(WaveType.Longitudinal) ||
                _waveTypesInReception.Contains(WaveType.Longitudinal))
            {
                UpdateCalculatorVelocityParameters(WaveType.Longitudinal);
                VelocitiesChanged?.Invoke(sender, args);
            }
        }
        /// <summary>
        /// Same sequence as the longitudinal handler, restricted to shear. SetMaterial attaches
        /// this handler to the shear velocity.
        /// </summary>
        protected void OnShearVelocityChanged(object sender, EventArgs args)
        {
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged(clearTcg: true);

            if (_waveTypesInTransmission.Contains(WaveType.Shear) ||
                _waveTypesInReception.Contains(WaveType.Shear))
            {
                UpdateCalculatorVelocityParameters(WaveType.Shear);
                VelocitiesChanged?.Invoke(sender, args);
            }
        }


        public bool CanChangeFormationTypeTo(FormationType formationType)
        {
            return true;
        }

        /// <summary>
        /// Updates calculator inner parameters with this TFM.
        /// </summary>
        /// <param name="specimen">Current specimen.</param>
        /// <param name="probe">Current probe</param>
        internal void UpdateCalculatorParameters(Specimen.Specimen specimen, IPhasedArrayProbe probe)
        {
            CalculatorUpdater.UpdateConfigurationInformation(specimen, probe, _velocities);
            CalculatorUpdater.UpdateGridInformationForDelays(IndexOffset, specimen, ComputationZoneInternal);
            CalculatorUpdater.UpdateRayInformation(InspectionTechnique, _waveTypesInReception, _waveTypesInTransmission);
            CalculatorUpdater.UpdateActiveElements(_pulsers, _receivers);
            CalculatorUpdater.UpdateGridInformationForAim(specimen, probe);
            CalculatorUpdater.UpdateMatrixCaptureType(_fullMatrixCaptureSettings.MatrixCaptureType);

            UpdateVsaCalculatorParameters();
        }

        internal void SetVsaFiringLawDefaultParametersFromProbe(IPhasedArrayProbe probe)
        {
            _vsaFiringLaw.SetDefaultParametersFromProbe(probe);
        }

        internal void UpdateWedgeInformation(IPhasedArrayProbe probe)
        {
            // Without an aim nothing is updated. A probe without a wedge counts as a zero wedge
            // angle.
            if (_aim == null)
            {
                return;
            }

            if (probe.Wedge != null)
            {
                _aim.IsWedgeAngleZero = BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe.Wedge.Angle, 0);
            }
            else
            {
                _aim.IsWedgeAngleZero = true;
            }
        }

        internal void UpdateConfigurationInformation(Specimen.Specimen specimen, IPhasedArrayProbe probe)
        {
            CalculatorUpdater.UpdateConfigurationInformation(specimen, probe, _velocities);
        }

        public void UpdateGridInformationForDelays()
        {
            CalculatorUpdater.UpdateGridInformationForDelays(IndexOffset, _specimen, ComputationZoneInternal);
        }

        /// <summary>
        /// Updates calculator inner parameters - TFM's part.
        /// </summary>
        public void UpdateRayInformation()
        {
            CalculatorUpdater.UpdateRayInformation(InspectionTechnique, _waveTypesInReception, _waveTypesInTransmission);

            // Ray data changes the propagation velocity used for VSA, so in plane wave imaging the
            // VSA parameters are refreshed as well.
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                UpdateVsaCalculatorParameters();
            }
        }

        public void UpdateActiveElements()
        {
            CalculatorUpdater.UpdateActiveElements(_pulsers, _receivers);
        }

        public void UpdateGridInformationForAim(Specimen.Specimen specimen, IPhasedArrayProbe probe)
        {
            CalculatorUpdater.UpdateGridInformationForAim(specimen, probe);
        }

        internal void SetProbeFrequency(double probeFrequency)
        {
            _probeFrequency = probeFrequency;
            UpdateNumberOfPointsPerWavelength();
            ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).UpdatePulserFrequencyWithProbeFrequency(probeFrequency);
            OnTFMAmplitudeFidelityParamsChanged(clearTcg: true);
        }

        /// <summary>
        /// Update the number of points per wavelength.
        /// </summary>
        public void UpdateNumberOfPointsPerWavelength()
        {
            // Both values are reset to 0 first, so a wave type without a velocity reports 0. Each
            // value is wavelength over zone step. Example: velocity 5900 and frequency 5e6 give a
            // wavelength of 0.00118, and a step of 0.0001 gives 11.8 points.
            _numberOfPointsPerLongitudinalWavelength.SetValue(0);
            _numberOfPointsPerTransverseWavelength.SetValue(0);

            if (_velocities.ContainsKey(WaveType.Longitudinal))
            {
                var lambda = _velocities[WaveType.Longitudinal].TotalVelocity.Value / _probeFrequency;
                _numberOfPointsPerLongitudinalWavelength.SetValue(lambda / ComputationZoneInternal.Step.Value);
            }

            if (_velocities.ContainsKey(WaveType.Shear))
            {
                var lambda = _velocities[WaveType.Shear].TotalVelocity.Value / _probeFrequency;
                _numberOfPointsPerTransverseWavelength.SetValue(lambda / ComputationZoneInternal.Step.Value);
            }
        }

        internal void BackupCalculatorParameters()
        {
            _calculatorParametersBackup = CreateCalculatorParametersBackup();
        }

        /// <summary>
        /// Recomputing wave types with isInitializing false goes through SetWaveTypes, which clears
        /// TCG and the PCI backups. When receivers are not editable or the technique is pulse-echo,
        /// the receiver aperture is set to the pulser aperture and the first receiver mirrors the
        /// first pulser. The receivers are then rebuilt with the guard forced on and restored
        /// afterwards.
        /// </summary>
        public void SetInspectionTechnique(InspectionTechnique inspectionTechnique)
        {
            InspectionTechnique = inspectionTechnique;
            UpdateWaveTypes(false);
            RaiseSetupChangedEvent(string.Empty, new PropertyChangedEventArgs("Value"));

            _receiverAperture.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == InspectionTechnique.PulseEcho;
            _firstReceiver.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == InspectionTechnique.PulseEcho;
            
            if (!DebugOptions.AreTFMReceiversEditable || inspectionTechnique == InspectionTechnique.PulseEcho)
            {
                var needToUpdateReceivers = _needToUpdateReceivers;
                _needToUpdateReceivers = false;
                _receiverAperture.SetValue(_pulserAperture.Value);
                _needToUpdateReceivers = needToUpdateReceivers;

                SetFirstReceiverToFirstPulserMirrored();

                needToUpdateReceivers = _needToUpdateReceivers;
                _needToUpdateReceivers = true;
                UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
                _needToUpdateReceivers = needToUpdateReceivers;
            }
        }

        internal void OnProbePositioningChanged(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            KeepZoneMoveProbe(probePositioningChangeEventArgs);
        }

        /// <summary>
        /// A new calculator updater is created from the new specimen and the current updater. The
        /// zone and, when present, the aim are re-pointed to the specimen, and the current
        /// calculator is given to the aim updater again.
        /// </summary>
        public void SetSpecimen(Specimen.Specimen specimen)
        {
            _specimen = specimen ?? throw new ArgumentNullException(nameof(specimen));
            CalculatorUpdater = TfmCalculatorUpdater.Factory.Create(specimen, CalculatorUpdater);
            ComputationZoneInternal.SetSpecimen(specimen);
            if (_aim != null)
            {
                _aim.Specimen = _specimen;
            }
            _aimUpdater.Calculator = _calculator;
        }

        public void SetMaterial(IMaterialClass material)
        {
            if (material == null)
            {
                throw new ArgumentNullException(nameof(material));
            }

            // For a material without shear velocity, every shear entry in both wave-type lists
            // becomes longitudinal, and each replacement raises a collection change. The shear
            // velocity is then removed.
            if (!material.HasShearVelocity.Value)
            {
                for (var i = 0; i < _waveTypesInReception.Count; i++)
                {
                    if (_waveTypesInReception[i] == WaveType.Shear)
                    {
                        _waveTypesInReception[i] = WaveType.Longitudinal;
                    }
                }
                for (var i = 0; i < _waveTypesInTransmission.Count; i++)
                {
                    if (_waveTypesInTransmission[i] == WaveType.Shear)
                    {
                        _waveTypesInTransmission[i] = WaveType.Longitudinal;
                    }
                }
            }

            if (!material.HasShearVelocity.Value &&
                _velocities.ContainsKey(WaveType.Shear))
            {
                _velocities.Remove(WaveType.Shear);
            }

            // Each remaining velocity takes the new material. Any wave type other than shear or
            // longitudinal throws NotSupportedException.
            foreach (var waveType in _velocities.Keys)
            {
                switch (waveType)
                {
                    case WaveType.Shear:
                        ((Velocity)_velocities[waveType]).SetMaterial(material);
                        // After the material is reassigned, the shear handler is attached exactly
                        // once to the existing shear velocity.
                        _velocities[waveType].TotalVelocity.PropertyChanged -= OnShearVelocityChanged;
                        _velocities[waveType].TotalVelocity.PropertyChanged += OnShearVelocityChanged;
                        break;
                    case WaveType.Longitudinal:
                        ((Velocity)_velocities[waveType]).SetMaterial(material);
                        break;
                    default:
                        {
                            throw new NotSupportedException("Unsupported WaveType");
                        }
                }
            }

            // Missing velocities are created for the material. Shear is added only when the
            // material has a shear velocity. Each new velocity gets its change handler at
            // creation.
            if (!_velocities.ContainsKey(WaveType.Longitudinal))
            {
                _velocities[WaveType.Longitudinal] = new Velocity(material, null, null, WaveType.Longitudinal, null,
                    _notificationLock);
                _velocities[WaveType.Longitudinal].TotalVelocity.PropertyChanged +=
                    OnLongitudinalVelocityChanged;
            }
            if (!_velocities.ContainsKey(WaveType.Shear) && material.HasShearVelocity.Value)
            {
                _velocities[WaveType.Shear] = new Velocity(material, null, null, WaveType.Shear, null, _notificationLock);
                _velocities[WaveType.Shear].TotalVelocity.PropertyChanged +=
                    OnShearVelocityChanged;
            }

            // Finishes by recomputing points per wavelength and fidelity. Fidelity clears TCG and
            // both PCI backups.
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged(clearTcg: true);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Requests the update of the aim.
        /// </summary>
        public void RequestUpdateAim()
        {
            // In plane wave imaging the VSA parameters are refreshed first, so the aim is computed
            // with the current firing law. The aim itself must exist here, because it is not
            // checked for null.
            if(_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                UpdateVsaCalculatorParameters();
            }

            _aim.RequestUpdateAim();
        }

        /// <summary>
        /// Verify if coefficients are up to date or not, and calculates them
        /// if it's needed. If need to update phase coherence programming delays too
        /// you must set isApplyingSetup to false.
        /// </summary>
        /// <param name="isOpeningDataFile">Assigned to true if called when a data file is opening.</param>
        /// <param name="isApplyingSetup">Assigned to true if called when a setup is being applied.</param>
        /// <returns>False if the coefficient were up to date and calculated otherwise.</returns>
        public bool TryCalculateDelays(bool isOpeningDataFile, bool isApplyingSetup)
        {
            // Opening a data file resets the pair coefficients to an empty set and computes
            // nothing. Up-to-date parameters also return false without work.
            if (isOpeningDataFile || AreCoefficientsUpToDate)
            {
                if (isOpeningDataFile)
                {
                    PairCoefficients = new CalculatorCoefficients();
                }
                return false;
            }
            
            // VSA programming delays are recomputed unless a setup is being applied and already
            // brought its own delays. Example: applying a setup that carries 16 laws keeps those
            // 16 laws and only computes coefficients.
            if (!isApplyingSetup || VsaDelays.Count == 0)
            {
                CalculateVsaProgrammingDelays();
            }
            CalculateCoefficientsDelays();

            return true;
        }

        public void CalculateCoefficientsDelays()
        {
            // The calculator is loaded with this group's parameters before computing. In plane
            // wave imaging the VSA parameters are refreshed, and the beam count is logged at debug
            // level.
            Calculator.SetParametersForGroup(this);

            if( _fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging )
            {
                UpdateVsaCalculatorParameters();
                var beamQuantity = CalculatorParameters.VsaParameters.BeamQuantity;
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"Computing PWI coefficients with {beamQuantity} beams.");
            }

            PairCoefficients = _fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging ? 
                Calculator.CalculateCoefficientsVsaDelays(ID) 
                :
                Calculator.CalculateCoefficientsTfmDelays(ID);

            // Min/max delays derived from the new coefficients become the time-of-flight intervals
            // for transmission and reception.
            var intervalsOfFlightContainer = Calculator.CalculateMinMaxDelaysFromCoefficients(ID, PairCoefficients);
            var pairBoundsTransmission = intervalsOfFlightContainer.GetBounds(TransmitReceiveMode.Transmission);
            IntervalTimeOfFlightInTransmission = new BaseUtil.Net.Interval.Interval(pairBoundsTransmission.Item1, pairBoundsTransmission.Item2);

            var pairBoundsReception = intervalsOfFlightContainer.GetBounds(TransmitReceiveMode.Reception);
            IntervalTimeOfFlightInReception = new BaseUtil.Net.Interval.Interval(pairBoundsReception.Item1, pairBoundsReception.Item2);

            // The snapshot is taken last, so AreCoefficientsUpToDate stays true until some
            // calculator input changes.
            BackupCalculatorParameters();
        }

        internal void CalculateVsaProgrammingDelays()
        {
            Calculator.SetParametersForGroup(this);
            
            // Outside plane wave imaging the delays are emptied and no snapshot is taken.
            if (_fullMatrixCaptureSettings.MatrixCaptureType != MatrixCaptureType.PlaneWaveImaging)
            {
                VsaDelays.Clear();
                return;
            }

            UpdateVsaCalculatorParameters();
            var vsaDelays = Calculator.CalculateVsaProgrammingDelays(ID);
            VsaDelays = vsaDelays;
            BackupCalculatorParameters();
        }

        /// <summary>
        /// Update the 'IsEnvelopeEnabled' property.
        /// </summary>
        /// <param name="envelopeEnabled">The new value for the 'IsEnvelopeEnabled' property.</param>
        public void UpdateEnvelopeEnabled(bool envelopeEnabled)
        {
            // Under AutoStep, an envelope change flags a step recomputation. The current TCG is
            // saved into the backup of the previous envelope state, then the backup for the new
            // state is restored. Example: turning the envelope off saves the curves under "on" and
            // restores the "off" curves, or clears TCG if that backup has none.
            if (ComputationZoneInternal.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                _shouldUpdateComputationZoneFromAmplitudeFidelity = true;
            }

            var isEnvelopeEnabled = _isEnvelopeEnabled;
            _isEnvelopeEnabled = envelopeEnabled;
            UpdateAmplitudeFidelity();
            UpdatePhaseCoherenceBackup(isEnvelopeEnabled ? _phaseCoherenceConfigurationBackupEnvelopeOn : _phaseCoherenceConfigurationBackupEnvelopeOff);
            RestoreAndSwapPhaseCoherenceBackup();
        }

        public void OnStateChanged(State state)
        {
            // The state goes to the gain and to the gates. The gates also receive the
            // setup-changed raiser.
            _groupGain.OnStateChanged(state);
            _boxGates.OnStateChanged(state, _setupChangedEventRaiser);
        }

        public double GetDistanceBetweenTwoContextsInMillimeter()
        {
            
            // The context spacing is the zone's index offset step, converted from its own unit to
            // millimetres.
            return BaseUtil.Net.Unit.UnitUtils.Convert(ComputationZone.IndexOffsetStep.Value, ComputationZone.IndexOffsetStep.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
        }

        public bool IsLinearAtZeroCompatible()
        {
            return true;
        }

        public ITfmTcgCalibration CreateTcgCalibration(ICalibrationEnvelopeGrabber envelopeGrabber,
                                                        UnitSystem unitSystem, Action clearEnvelope)
        {
            return new TfmTcgCalibration(this, envelopeGrabber, unitSystem, clearEnvelope);
        }

        public ITotalFocusingMethodContext TryGetContext(int index)
        {
            // Indexes the ID-sorted list, so an index is a position rather than an ID. Any index
            // outside the list returns null.
            if(index < 0 || index >= Contexts.Count)
            {
                return null;
            }

            return Contexts[index];
        }

        public void ProgramTcg()
        {
            // Gain maps are collected in the enumeration order of the context collection and sent
            // against the column IDs cached by the last UpdateDataProducer.
            var allTcgGainMaps = new List<float[]>();
            foreach (var context in _contexts.Values)
            {
                allTcgGainMaps.Add(context.TcgGainMap);
            }

            _configParams.DataProgramming.Configuration.TotalFocusingMethod
                    .SetTcgGainMap(_cachedColumnIDsForDataProgramming, allTcgGainMaps);
        }

        public void SetProbeConfigurationType(ProbeConfigurationType probeProbeConfigurationType)
        {
            _probeConfigurationType = probeProbeConfigurationType;
        }

        public void OnInspectionTypeChanged()
        {
            _boxGates.SetBindIndexToZone(BindGateToZoneInIndex);
        }

        public void OnMatrixCaptureTypeChanged()
        {
            // Aim refresh is suspended during the switch and turned back on only when
            // UpdateAimOnChange is set. The pulser aperture bound depends on the capture type, so
            // the maximum and the value are both reset to the new bound. TCG is always cleared at
            // the end.
            _aimUpdater.IsRefreshNeeded = false;
            
            var maxPulserAperture = GetMaxPulserAperture();
            _pulserAperture.Maximum = maxPulserAperture;
            _pulserAperture.Value = maxPulserAperture;
            CalculatorUpdater.UpdateMatrixCaptureType(_fullMatrixCaptureSettings.MatrixCaptureType);
            if(_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                UpdateVsaCalculatorParameters();
            }

            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
                _aimUpdater.IsRefreshNeeded = true;
            }

            ClearTcg();
        }

        internal void UpdateTfmMode(TfmMode tfmMode)
        {
            // The gain's flag changes first because RestoreOrClearTcg reads it. Entering PCI backs
            // up and clears TCG, and leaving PCI restores it. The mode is stored before fidelity
            // is recomputed.
            var isPhaseCoherenceEnabled = tfmMode == TfmMode.Pci;
            _groupGain.SetPhaseCoherenceEnable(isPhaseCoherenceEnabled);
            RestoreOrClearTcg();
            _tfmMode = tfmMode;
            UpdateAmplitudeFidelity();
        }

        private void RestoreTcgFromBackup(PhaseCoherenceConfigurationBackup backup)
        {
            // Restores the calibration flag, the uncalibrated area and the per-context curves from
            // a backup. The curves follow ApplyTcgFromSetup's count rule.
            _calibrationState.SetTimeCorrectedGainCalibrated(backup.IsTcgCalibrated);
            _uncalibratedArea.ApplySetup(backup.UncalibratedArea);
            ApplyTcgFromSetup(backup.SizingCurveSetups);
        }

        private void ApplyTcgFromSetup(IReadOnlyCollection<SizingCurveSetup> sizingCurveSetups)
        {
            // A null list, or a curve count that differs from the context count (an empty backup
            // included), clears all TCG instead of applying part of it.
            if(sizingCurveSetups == null || sizingCurveSetups.Count != _contexts.Count)
            {
                ClearTcg();
                return;
            }

            var tcgValidator = new TfmTcgCurveValidator();
            // Curves are paired with contexts by enumeration position. One validator is shared
            // across all curves.
            var contextIdsAndSetups = _contexts.Values.Zip(sizingCurveSetups, (context, sizingCurveSetup) => (context.ID, sizingCurveSetup));
            foreach (var (contextId, sizingCurveSetup) in contextIdsAndSetups)
            {
                if(_contexts.InternalTryGetValue(contextId, out var context))
                {
                    context.ApplySizingCurveSetup(sizingCurveSetup, tcgValidator);
                }
            }
        }

        private void ClearPhaseCoherenceBackup(PhaseCoherenceConfigurationBackup phaseCoherenceBackup)
        {
            phaseCoherenceBackup.IsTcgCalibrated = false;
            // A fresh uncalibrated area built on the current zone supplies the default area setup.
            phaseCoherenceBackup.UncalibratedArea = new UncalibratedArea(ComputationZone).ExtractSetup();
            phaseCoherenceBackup.SizingCurveSetups.Clear();
        }

        /// <summary>
        /// Snapshots the current calibration flag, uncalibrated area and every context's TCG curve
        /// into the given backup.
        /// </summary>
        private void UpdatePhaseCoherenceBackup(PhaseCoherenceConfigurationBackup backupPhaseCoherence)
        {
            backupPhaseCoherence.IsTcgCalibrated = _calibrationState.TimeCorrectedGainCalibrated.Value;
            backupPhaseCoherence.UncalibratedArea = _uncalibratedArea.ExtractSetup();
            backupPhaseCoherence.SwapSizingCurveSetups(_contexts.Values.Select(context => context.Tcg.ExtractSetup()));
        }

        private void RestoreAndSwapPhaseCoherenceBackup()
        {
            // A copy of the chosen backup is restored, so the stored backup itself is left as it
            // was.
            var backup = new PhaseCoherenceConfigurationBackup();
            var backupToRestore = _isEnvelopeEnabled ? _phaseCoherenceConfigurationBackupEnvelopeOn : _phaseCoherenceConfigurationBackupEnvelopeOff;
            backup.CopyFrom(backupToRestore);
            RestoreTcgFromBackup(backup);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases anything. The data area and pipeline configuration
            // are nulled, and the event subscriptions are removed last.
            if (disposing)
            {
                _groupGain.Dispose();
                _pulserAperture.Dispose();
                _firstPulser.Dispose();
                _receiverAperture.Dispose();
                _firstReceiver.Dispose();
                _lastReceiver.Dispose();
                _lastPulser.Dispose();
                _pulsers.Dispose();
                _receivers.Dispose();
                _rectificationType.Dispose();
                _referenceContextId.Dispose();
                _waveTypesInReception.Dispose();
                _waveTypesInTransmission.Dispose();
                _scattererAngle.Dispose();
                _numberOfPointsPerLongitudinalWavelength.Dispose();
                _numberOfPointsPerTransverseWavelength.Dispose();
                _velocities.Dispose();
                _amplitudeFidelity.Dispose();
                _sizing.Dispose();
                _groupDataArea?.Dispose();
                _isScattererDirectionalObservableValue.Dispose();
                _groupDataArea = null;
                _currentPipelineConfiguration = null;

                UnsubscribeToInputChanges();
            }
        }

        internal void UpdateComputationZone()
        {
            // Runs only under AutoStep and only while the recompute flag is set.
            if (ComputationZoneInternal.UpdateStrategy != UpdateStrategy.AutoStep || !_shouldUpdateComputationZoneFromAmplitudeFidelity)
            {
                return;
            }

            var amplitudeFidelityParams = new TFMAmplitudeFidelityParams(this);
            // The step derived from amplitude fidelity is floored to the step resolution and then
            // raised to the step minimum. Example: 0.000237 with resolution 0.0001 floors to
            // 0.0002, and a minimum of 0.00025 lifts it to 0.00025.
            var step = TFMAmplitudeFidelityCalculator.CalculateStep(amplitudeFidelityParams, 2.0);
            step = Math.Max(ComputationZoneInternal.Step.Minimum, BaseUtil.Net.Math.Rounding.FloorToResolution(step, ComputationZoneInternal.Step.Resolution));
            // The strategy is FixedStep while the step is written and AutoStep again afterwards.
            // The flag is then cleared so the next status query does not repeat the work.
            ComputationZoneInternal.UpdateStrategy = UpdateStrategy.FixedStep;
            ComputationZoneInternal.Step.Value = step;
            ComputationZoneInternal.UpdateStrategy = UpdateStrategy.AutoStep;
            _shouldUpdateComputationZoneFromAmplitudeFidelity = false;
        }

        public void UpdateContextPositionsRasterAtIndex(double indexPosition)
        {
            // When the raster collection's count differs from the zone's index count, it is
            // rebuilt with IDs 0 to n-1. Otherwise contexts 0 to n-1 are moved in place. Both
            // paths shift every index offset by indexPosition.
            uint contextId = 0;
            if(NeedToResizeContextsRaster())
            {
                var contexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);

                UpdateContexts(indexPosition, (contextScanOffset, contextIndexOffset) =>
                {
                    var context = CreateContext(contextId, contextScanOffset, contextIndexOffset);
                    contexts.Add(context.ID, context);
                    contextId++;
                });

                _contextsRaster.Swap(contexts);                
            }
            else
            {
                UpdateContexts(indexPosition, (contextScanOffset, contextIndexOffset) =>
                {
                    var context = _contextsRaster[contextId];
                    context.ScanOffset = contextScanOffset;
                    context.IndexOffset = contextIndexOffset;
                    contextId++;
                });
            }

            ContextPositionsRaster = _tfmConfigurationBuilder.CreateLegForEachContext(_contextsRaster);
        }

        internal void UpdateContexts()
        {
            // Does nothing while contexts are current or a setup is being applied.
            if (_tfmChangesTracker.AreContextsUpToDate || _isApplyingSetup)
            {
                return;
            }

            // The rebuild runs inside a data-pipeline scope and a pipeline-configuration scope.
            // When the outer configuration scope closes, the configuration is rebuilt from the new
            // contexts and PipelineConfigurationChanged is raised.
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(false))
            {
                using (CreatePipelineConfigurationEventScope())
                {
                    // New contexts get sequential IDs from 0. The old ones are kept so their TCG
                    // can be carried over as requested by the tracker.
                    uint contextId = 0;
                    var contexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);

                    UpdateContexts(0, (contextScanOffset, contextIndexOffset) =>
                    {
                        var context = CreateContext(contextId, contextScanOffset, contextIndexOffset);
                        contexts.Add(context.ID, context);
                        contextId++;
                    });
                    var previousContexts = _contexts.Values.ToList();
                    _contexts.Swap(contexts);
                    if (_tfmChangesTracker.MustKeepTcg)
                    {
                        ReapplyTcg(previousContexts);
                    }
                    else if (_tfmChangesTracker.MustFlipTcg)
                    {
                        FlipTcg(previousContexts);
                    }
                    ContextQuantityChanged?.Invoke(this, EventArgs.Empty);
                    _tfmChangesTracker.SetContextsAreUpToDate();
                }
            }
        }

        private void FlipTcg(IReadOnlyList<TotalFocusingMethodContext> previousContexts)
        {
            // Curves are carried over in mirrored order only when the context count is unchanged.
            // Example with 4 contexts: old 0 goes to new 3, and old 3 to new 0. The uncalibrated
            // area is flipped in every case.
            var newContexts = _contexts.Values.ToList();
            var newContextsCount = newContexts.Count;
            
            if (previousContexts.Count == newContextsCount)
            {
                var tcgValidator = new TfmTcgCurveValidator();
                for (var i = 0; i < newContextsCount; i++)
                {
                    var previousContext = previousContexts[i];
                    var newContext = newContexts[newContextsCount - 1 - i];
                    var sizingCurveSetup = previousContext.Tcg.ExtractSetup();
                    newContext.ApplySizingCurveSetup(sizingCurveSetup, tcgValidator);
                }
            }

            _uncalibratedArea.FlipHorizontally();
        }

        private void ReapplyTcg(IReadOnlyList<TotalFocusingMethodContext> previousContexts)
        {
            // Curves are copied position for position, and only when the context count is
            // unchanged.
            var newContexts = _contexts.Values.ToList();
            var newContextsCount = newContexts.Count;
            if(previousContexts.Count == newContextsCount)
            {
                var tcgValidator = new TfmTcgCurveValidator();
                for(var i = 0; i < newContextsCount; i++)
                {
                    var previousContext = previousContexts[i];
                    var newContext = newContexts[i];
                    var sizingCurveSetup = previousContext.Tcg.ExtractSetup();
                    newContext.ApplySizingCurveSetup(sizingCurveSetup, tcgValidator);
                }
            }
        }

        public void UpdateCurrentColumnIndex()
        {
            CurrentColumnUpdater?.UpdateCurrentColumnIndex();
        }

        /// <summary>
        /// Updates group data area gains. Legacy need to be changed.
        /// </summary>
        internal void UpdateDataArea()
        {
            var indexOffsetStepAsMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(ComputationZone.IndexOffsetStep.Value,
                ComputationZone.IndexOffsetStep.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
            // Only raster inspections configure the global data area, using the zone's index step
            // in millimetres and the context count.
            if (_globalDataArea.InspectionType == InspectionType.Raster)
            {
                _globalDataArea.SetLinearAtZeroMode();
                _globalDataArea.SetIndexResolutionParameters(indexOffsetStepAsMillimeters, Contexts.Count);
            }
        }

        public int GetContextID(double scanOffset, double indexOffset)
        {
            // Counts zone steps below the given offsets. The index loop runs only inside the scan
            // loop, so a scan offset at or below the zone's ScanOffset returns 0.
            int id = 0;
            uint scanIndex = 0;
            uint indexIndex = 0;

            while (ComputationZoneInternal.ScanOffset.Value + scanIndex * ComputationZoneInternal.InternalScanOffsetStepValue < scanOffset)
            {
                scanIndex++;

                while (ComputationZoneInternal.InternalIndexOffsetMinimumValue + indexIndex * ComputationZoneInternal.InternalIndexOffsetStepValue < indexOffset)
                {
                    indexIndex++;
                    id++;
                }
            }

            return id;
        }

        public void ForceRaisePipelineConfigurationChanged()
        {
            // Rebuilds and raises PipelineConfigurationChanged at once, ignoring the scope counter
            // and without raising Changing first.
            _currentPipelineConfiguration = _tfmConfigurationBuilder.CreatePipelineConfiguration();
            PipelineConfigurationChanged?.Invoke(_currentPipelineConfiguration, _getCurrentStoppingAcquisitionConfigId());
        }

        public void ProgramGain()
        {
            _groupGain.ProgramTotalGain();
        }

        /// <summary>
        /// Gets a value indicating whether the instance is part of a multi UT group
        /// </summary>
        /// <returns>
        /// Returns false.
        /// </returns>
        public bool IsMultiUt()
        {
            return false;
        }

        internal void SynchronizePulsers()
        {
            // Rebuilds the pulser list from FirstPulser and PulserAperture without receiver
            // mirroring, PulsersChanged or an aim request.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value, false);
        }

        internal void SynchronizeReceivers()
        {
            // First adopts the settings' first receiver when it lies within bounds, then rebuilds
            // the receiver list without events.
            SynchronizeFirstReceiver();
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value, false);
        }

        internal void ReinitializeAperture()
        {
            // The lists are first replaced by the settings' pulsers and receivers. The apertures
            // are then reset with the guards on, so they do not rebuild those lists, and the
            // result is pushed to the calculator.
            ChangePulsers(_fullMatrixCaptureSettings.Pulsers);
            ChangeReceivers(_fullMatrixCaptureSettings.Receivers);
            ReinitializePulserAperture();
            ReinitializeReceiverAperture();
            UpdateActiveElements();
        }

        /// <summary>
        /// TFM fires each pulser, while plane wave imaging fires each VSA beam.
        /// </summary>
        internal HashSet<uint> GetFiringIds()
        {
            if(_fullMatrixCaptureSettings.MatrixCaptureType != MatrixCaptureType.PlaneWaveImaging)
            {
                return new HashSet<uint>(Pulsers);
            }

            return Enumerable.Range(0, _vsaFiringLaw.BeamQuantity).Select((int id) => (uint)id).ToHashSet();
        }

        internal void ChangePulsers(IEnumerable<uint> pulsers)
        {
            // After the swap, the list is reduced to available pulsers, receivers are mirrored
            // where required, the active elements go to the calculator, and a setup change is
            // raised.
            _pulsers.Swap(pulsers);
            OnPulsersChanged();
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// These ultrasound settings have no meaning for this group and throw
        /// NotSupportedException. Of the members from here on, InterpolationFactor alone returns a
        /// value, 1.
        /// </summary>
        public IBoundedValue<double> WedgeDelay => throw new NotSupportedException();

        public IBoundedValue<double> PulseWidth => throw new NotSupportedException();

        public IBoundedValue<double> PulserFrequency => throw new NotSupportedException();

        public IBoundedValue<double> RejectionLevel => throw new NotSupportedException();

        public IBoundedValue<uint> AScanPointQuantity => throw new NotSupportedException();

        public IObservableValue<bool> IsVideoFilterEnabled => throw new NotSupportedException();

        public IChoiceValue<uint> AveragingFactor => throw new NotSupportedException();

        public IChoiceValue<TransceiverMode> TransceiverMode => throw new NotSupportedException();

        public IChoiceValue<Model.Filter.FilterInfo> Filter => throw new NotSupportedException();

        public bool InterpolationEnabled
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public uint InterpolationFactor => 1;

        public IChoiceValue<PulseWidthType> PulseWidthType => throw new NotSupportedException();

        public Model.UltrasoundTechnology.IAngleCorrectedBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider => throw new NotSupportedException();

        private BaseUtil.Net.ScopeWrapper CreatePipelineConfigurationEventScope()
        {
            // Pairs NotifyPipelineConfigurationChanging with NotifyPipelineConfigurationChanged
            // around a using block. Nested blocks only move the counter.
            return new BaseUtil.Net.ScopeWrapper(NotifyPipelineConfigurationChanging, NotifyPipelineConfigurationChanged);
        }

        private void ChangeReceivers(IEnumerable<uint> receivers)
        {
            _receivers.Swap(receivers);
            OnReceiversChanged();
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void OnPulsersChanged()
        {
            // The pulser list is filtered to available pulsers first. Receivers are then made
            // equal to pulsers for a pulse-echo, single-linear-array, non-sparse setup whose lists
            // differ.
            UpdatePulsersFromFmc();

            if (InspectionTechnique == InspectionTechnique.PulseEcho
                && !Receivers.SequenceEqual(_pulsers)
                && !_fullMatrixCaptureSettings.IsSparseApplied
                && _probeConfigurationType == ProbeConfigurationType.SingleLinearArray)
            {
                // keep receivers and pulsers the same in synchronized mode
                _receivers.Swap(_pulsers);
            }
            UpdateActiveElements();
        }

        private void OnReceiversChanged()
        {
            // Mirror of OnPulsersChanged in the other direction: in the same conditions the
            // pulsers take the receiver list.
            UpdateReceiversFromFmc();

            if (InspectionTechnique == InspectionTechnique.PulseEcho 
                && !Receivers.SequenceEqual(_pulsers)
                && !_fullMatrixCaptureSettings.IsSparseApplied
                && _probeConfigurationType == ProbeConfigurationType.SingleLinearArray)
            {
                // keep receivers and pulsers the same in synchronized mode
                _pulsers.Swap(_receivers);
            }
            UpdateActiveElements();
        }

        private void UpdatePulsersFromFmc()
        {
            IReadOnlyList<uint> pulsersAvailable = ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers;
            // If any pulser is unavailable, the available ones are kept. If none are available,
            // the full available set is used. Example: pulsers 60 to 67 with 0 to 63 available
            // become 60 to 63, and pulsers 100 to 107 become 0 to 63.
            var pulsersNotAvailable = _pulsers.Except(pulsersAvailable);
            if (pulsersNotAvailable.Any())
            {
                var pulsersPresent = _pulsers.Intersect(pulsersAvailable).ToList();
                if (pulsersPresent.Any())
                {
                    _pulsers.Swap(pulsersPresent);
                }
                else
                {
                    _pulsers.Swap(pulsersAvailable);
                }
            }
        }

        private void UpdateReceiversFromFmc()
        {
            IReadOnlyList<uint> receiversAvailable = ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers;
            // Same rule as for pulsers, applied to receivers and the available receivers.
            var receiversNotAvailable = _receivers.Except(receiversAvailable);
            if (receiversNotAvailable.Any())
            {
              var  receiversPresent = _receivers.Intersect(receiversAvailable).ToList();
                if (receiversPresent.Any())
                {
                    _receivers.Swap(receiversPresent);
                }
                else
                {
                    _receivers.Swap(receiversAvailable);
                }
            }
        }

        private void OnPulserApertureChanged(int newValue, int oldValue)
        {
            // Pulser rebuilds are held off while the first-pulser maximum and the last pulser are
            // adjusted to the new aperture. The saved flag is then restored and the list is
            // rebuilt once, with events.
            var needToUpdatePulsers = _needToUpdatePulsers;
            _needToUpdatePulsers = false;

            _firstPulser.Maximum = GetMaxFirstPulser();
            _lastPulser.Value = GetLastPulserValue();

            _needToUpdatePulsers = needToUpdatePulsers;
            UpdatePulsers(_firstPulser.Value, newValue);
        }

        private void OnReceiverApertureChanged(int newValue, int oldValue)
        {
            // Same pattern for receivers: the first-receiver maximum and last receiver are
            // adjusted under the guard, then the list is rebuilt with events.
            var needToUpdateReceivers = _needToUpdateReceivers;
            _needToUpdateReceivers = false;

            _firstReceiver.Maximum = GetMaxFirstReceiver();
            _lastReceiver.Value = GetLastReceiverValue();

            _needToUpdateReceivers = needToUpdateReceivers;
            UpdateReceivers(_firstReceiverValue, newValue);
        }

        private int GetMaxFirstPulser()
        {
            // Assumes the available pulser IDs are consecutive. Example: available 0 to 127 with
            // aperture 32 gives 96, so the last fired pulser is 127.
            return (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers.Last() + 1 - _pulserAperture.Value;
        }

        private void OnFirstPulserChanged(int newValue, int oldValue)
        {
            UpdatePulsers(newValue, _pulserAperture.Value);
        }

        private void UpdatePulsers(int first, int aperture, bool triggerEvent = true)
        {
            if (!_needToUpdatePulsers)
            {
                return;
            }

            // Builds first, first + 1, ... for aperture entries. Example: first 10 with aperture
            // 16 gives 10 to 25, and LastPulser becomes 25.
            var pulsers = Enumerable.Range(first, aperture).Select(i => (uint)i);
            ChangePulsers(pulsers);
            _lastPulser.Value = GetLastPulserValue();

            if (!triggerEvent)
            {
                return;
            }

            // Update receivers
            if (!DebugOptions.AreTFMReceiversEditable || InspectionTechnique == InspectionTechnique.PulseEcho)
            {
                var needToUpdateReceivers = _needToUpdateReceivers;
                _needToUpdateReceivers = false;
                _receiverAperture.SetValue(_pulserAperture.Value);
                _needToUpdateReceivers = needToUpdateReceivers;

                SetFirstReceiverToFirstPulserMirrored();

                needToUpdateReceivers = _needToUpdateReceivers;
                _needToUpdateReceivers = true;
                UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
                _needToUpdateReceivers = needToUpdateReceivers;
            }
            

            // PulsersChanged is raised with null event args, and an aim update follows on every
            // evented pulser rebuild.
            PulsersChanged?.Invoke(this, null);
            RequestUpdateAim();
        }

        private void SetFirstReceiverToFirstPulserMirrored()
        {
            // The first pulser is offset by the lowest available receiver. Example: first pulser
            // 10 with receivers available from 64 gives a first receiver of 74. Only a
            // notification is raised, not a receiver rebuild.
            _firstReceiverValue = _firstPulser.Value + _firstReceiver.Minimum;

            _firstReceiver.NotifyValuePropertyChanged();
        }

        private void SynchronizeFirstReceiver()
        {
            // The settings' first receiver is ignored when it falls outside the current bounds.
            // When it already matches, no notification is raised.
            var firstReceiver = (int)_fullMatrixCaptureSettings.Receivers.First();
            if(firstReceiver > _firstReceiver.Maximum ||
               firstReceiver < _firstReceiver.Minimum)
            {
                return;
            }

            if(firstReceiver == _firstReceiverValue)
            {
                return;
            }

            _firstReceiverValue = firstReceiver;
            _firstReceiver.NotifyValuePropertyChanged();
        }

        private void SetFirstReceiver(int newFirstReceiverValue)
        {
            // Called through the FirstReceiver value's setter. It stores the value and rebuilds
            // the receiver list with events.
            _firstReceiverValue = newFirstReceiverValue;

            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
        }

        private int GetFirstReceiver()
        {
            return _firstReceiverValue;
        }
         
        private int GetMinimumFirstReceiver()
        {
            return (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers.First();
        }

        private int GetMaxFirstReceiver()
        {
            // Assumes consecutive receiver IDs. Example: available 64 to 127 with aperture 32
            // gives 96.
            var maxFirstReceiver = (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers.Last() + 1 - _receiverAperture.Value;
            return maxFirstReceiver;
        }

        private void UpdateReceivers(int first, int aperture, bool triggerEvent = true)
        {
            // Same guard and range rule as UpdatePulsers. ReceiversChanged is raised on evented
            // rebuilds, but an aim update is requested only in tandem.
            if(!_needToUpdateReceivers)
            {
                return;
            }
            var receivers = Enumerable.Range(first, aperture).Select(i => (uint)i);
            ChangeReceivers(receivers);
            _lastReceiver.Value = GetLastReceiverValue();
            
            if(!triggerEvent)
            {
                return;
            }

            ReceiversChanged?.Invoke(this, null);
            if(InspectionTechnique == InspectionTechnique.Tandem)
            {
                RequestUpdateAim();
            }
        }

        private void OnComputationZoneChanged(bool skewWasFlipped)
        {
            // Contexts are only marked stale here. They are rebuilt later by UpdateContexts. TCG
            // is kept on a skew flip so the rebuild can mirror it, and cleared for any other zone
            // change.
            _tfmChangesTracker.SetContextsAreNotUpToDate(skewWasFlipped);
            UpdateGridInformationForDelays();
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged(clearTcg: !skewWasFlipped);
            UpdateContextsPointQuantity();
            _boxGates.AdjustGatesToZone();
            ComputationZoneChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateContexts(double indexPosition, Action<double, double> assignContexts)
        {
            // Calls the callback once per grid cell with its scan and index offsets. The number of
            // calls is the zone's index count times the single scan row.
            var indexCountAlongIndexAxis = ComputationZoneInternal.IndexOffsetCount.Value;

            for (uint indexAlongScanAxis = 0; indexAlongScanAxis < IndexCountAlongRasterScanAxis; indexAlongScanAxis++)
            {
                var contextScanOffset = CalculateContextScanOffset(indexAlongScanAxis);

                for (uint indexAlongIndexAxis = 0; indexAlongIndexAxis < indexCountAlongIndexAxis; indexAlongIndexAxis++)
                {
                    var contextIndexOffset = CalculateContextIndexOffset(indexPosition, indexAlongIndexAxis, indexCountAlongIndexAxis);
                    assignContexts(contextScanOffset, contextIndexOffset);
                }
            }
        }

        private bool NeedToResizeContextsRaster()
        {
            long indexCountAlongIndexAxis = ComputationZoneInternal.IndexOffsetCount.Value;
            return _contextsRaster.Count != indexCountAlongIndexAxis;
        }

        private void UpdateContextsPointQuantity()
        {
            // Depth count and step are pushed to both collections so their point counts follow the
            // zone.
            var depthOffsetCount = ComputationZone.DepthOffsetCount.Value;
            var depthOffsetStep = ComputationZone.DepthOffsetStep.Value;

            foreach(var context in _contexts.Values)
            {
                context.UpdateParameters(depthOffsetCount, depthOffsetStep);
            }

            foreach (var context in _contextsRaster.Values)
            {
                context.UpdateParameters(depthOffsetCount, depthOffsetStep);
            }
        }

        private void NotifyPipelineConfigurationChanging()
        {
            // Only the transition from depth 0 raises Changing. Example: two nested scopes raise
            // Changing once on entry, and Changed once when the outer scope closes.
            if (_pipelineConfigScopeCounter++ == 0)
            {
                PipelineConfigurationChanging?.Invoke(_currentPipelineConfiguration, _getCurrentStoppingAcquisitionConfigId());
            }
        }

        private void NotifyPipelineConfigurationChanged()
        {
            // Only the return to depth 0 rebuilds the configuration and raises Changed, so the
            // configuration is built once per outermost scope.
            if (--_pipelineConfigScopeCounter == 0)
            {
                _currentPipelineConfiguration = _tfmConfigurationBuilder.CreatePipelineConfiguration();
                PipelineConfigurationChanged?.Invoke(_currentPipelineConfiguration, _getCurrentStoppingAcquisitionConfigId());
            }
        }

        private double CalculateContextScanOffset(uint indexAlongScanAxis)
        {
            // With a single scan row, the index is 0 and this is always the zone's ScanOffset.
            return ComputationZoneInternal.ScanOffset.Value + indexAlongScanAxis * ComputationZoneInternal.InternalScanOffsetStepValue;
        }

        private double CalculateContextIndexOffset(double indexOffset, uint indexAlongIndexAxis, int indexCountAlongIndexAxis)
        {
            var contextIndexOffset = 0d;
            // At rotation 0 offsets run upward from the minimum. At 180 they are reversed and
            // negated. Example: minimum 0, step 1 and count 3 give 0, 1, 2 at rotation 0 and -2,
            // -1, 0 at rotation 180. Other rotations give a base of 0. The index position and the
            // zone's index translation are added in every case.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ComputationZoneInternal.Rotation, 0))
            {
                contextIndexOffset =
                ComputationZoneInternal.InternalIndexOffsetMinimumValue + indexAlongIndexAxis * ComputationZoneInternal.InternalIndexOffsetStepValue;
            }

            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ComputationZoneInternal.Rotation, 180))
            {
                contextIndexOffset =
                    -(ComputationZoneInternal.InternalIndexOffsetMinimumValue + (indexCountAlongIndexAxis - 1 - indexAlongIndexAxis) * ComputationZoneInternal.InternalIndexOffsetStepValue);
            }

            contextIndexOffset += indexOffset;
            contextIndexOffset += ComputationZoneInternal.TranslationAlongIndexAxis;
            return contextIndexOffset;
        }

        private void SwapContexts(IEnumerable<ITotalFocusingMethodContext> contexts)
        {
            // Contexts are recreated under this group's ID with the source IDs and offsets, and
            // their setups are copied through a shared validator before the swap.
            var newContexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);
            var contextValidator = new TfmTcgCurveValidator();
            foreach (var context in contexts)
            {
                var tfmContext = CreateContext(context.ID, context.ScanOffset, context.IndexOffset);
                var sizingCurveSetup = context.ExtractSetup();
                tfmContext.ApplySetup(sizingCurveSetup, contextValidator);
                newContexts.Add(tfmContext.ID, tfmContext);
            }
            _contexts.Swap(newContexts);
        }

        private TotalFocusingMethodContext CreateContext(uint contextId, double contextScanOffset, double contextIndexOffset)
        {
            // The context's identifier combines this group's ID with the given context ID. Depth
            // limits, count and step are taken from the current zone.
            return new TotalFocusingMethodContext(
                new ContextIdentifier
                {
                    GroupId = ID,
                    ContextId = contextId
                },
                contextScanOffset, contextIndexOffset,
                ComputationZoneInternal.DepthOffsetMinimum,
                ComputationZoneInternal.DepthOffsetMaximum,
                ComputationZone.DepthOffsetCount.Value,
                ComputationZone.DepthOffsetStep.Value);
        }

        private void SetFullMatrixCaptureSettings(IFullMatrixCaptureSettings fullMatrixCaptureSettings)
        {
            // The same reference is ignored. Otherwise the setup-change subscriptions move to the
            // new settings before FullMatrixCaptureSettingsChanged is raised. The apertures are
            // not reinitialized here.
            if(_fullMatrixCaptureSettings == fullMatrixCaptureSettings)
            {
                return;
            }

            UnsubscribeFromFullMatrixCaptureSettings();
            _fullMatrixCaptureSettings = fullMatrixCaptureSettings;
            SubscribeToFullMatrixCaptureSettings();
            FullMatrixCaptureSettingsChanged?.Invoke();
        }

        private void CreateAim()
        {
            // The aim is built on the calculator's aim grid, so the calculator updater must
            // already exist.
            _aim = new TotalFocusingMethodAim(CalculatorParameters.GridInfoForAim, _specimen);
        }

        private ITFMCalculatorParametersBackupFactory CreateCalculatorParametersBackupFactory(bool disableCalculatorServices)
        {
            if (!disableCalculatorServices)
            {
                return new TFMCalculatorParametersBackupFactory(this);
            }

            return new NullCalculatorParametersBackupFactory();
        }

        private void ApplyVelocitySetups(IReadOnlyCollection<SoundVelocitySetup> velocitySetups)
        {
            foreach (var velocity in _velocities)
            {
                var waveType = SetupEnumsConverter.Convert(velocity.Key);
                var velocitySetup = velocitySetups.FirstOrDefault(v => v.WaveType == waveType);
                if (velocitySetup != null)
                {
                    velocity.Value.TotalVelocity.Value = velocitySetup.TotalVelocity;
                }
            }
        }

        private void UpdateWaveTypes(bool isInitializing)
        {
            var waveTypesInReception = new List<WaveType>();
            var waveTypesInTransmission = new List<WaveType>();

            // Pulse-echo uses longitudinal for both directions. Tandem with a shear velocity puts
            // two shear entries in transmission and one in reception. Every other case uses the
            // same layout with longitudinal.
            if (InspectionTechnique == InspectionTechnique.PulseEcho)
            {
                waveTypesInTransmission.Add(WaveType.Longitudinal);
                waveTypesInReception.Add(WaveType.Longitudinal);
            }
            else if (InspectionTechnique == InspectionTechnique.Tandem && _velocities.ContainsKey(WaveType.Shear))
            {
                waveTypesInTransmission.Add(WaveType.Shear);
                waveTypesInTransmission.Add(WaveType.Shear);
                waveTypesInReception.Add(WaveType.Shear);
            }
            else
            {
                waveTypesInTransmission.Add(WaveType.Longitudinal);
                waveTypesInTransmission.Add(WaveType.Longitudinal);
                waveTypesInReception.Add(WaveType.Longitudinal);
            }

            // During construction the lists are swapped directly. Later calls go through
            // SetWaveTypes so the calculator, fidelity, TCG and zone limits follow.
            if (isInitializing)
            {
                _waveTypesInTransmission.Swap(waveTypesInTransmission);
                _waveTypesInReception.Swap(waveTypesInReception);
            }
            else
            {
                SetWaveTypes(waveTypesInTransmission, waveTypesInReception);
            }
        }

        private void UpdateCalculatorVelocityParameters(WaveType waveType)
        {
            // The velocity must be present in the dictionary, or the indexer throws
            // KeyNotFoundException.
            var velocity = Velocities[waveType].TotalVelocity.Value;
            if (waveType == WaveType.Longitudinal)
            {
                CalculatorUpdater.SetLongitudinalVelocityInCalculatorParameters(velocity);
            }
            else
            {
                CalculatorUpdater.SetShearVelocityInCalculatorParameters(velocity);
            }

            if(_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                UpdateVsaCalculatorParameters();
            }
        }

        private IComputationZoneStatus GetComputationZoneStatus()
        {
            // Answers the zone's status query. It may recompute the step from amplitude fidelity
            // and run the full delay calculation before returning the coefficient status.
            UpdateComputationZone();
            TryCalculateDelays(isOpeningDataFile: false, isApplyingSetup: false);
            return PairCoefficients.Status;
        }

        private void KeepZoneMoveProbe(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            GetTransformation(
                probePositioningChangeEventArgs.ProbePositioning,
                _specimen,
                out var translationAlongScanAxis,
                out var translationAlongIndexAxis,
                out var rotation);
            // Gate setups are captured before the zone moves so the gates can be flipped relative
            // to them. The zone is moved with an index argument of 0 and its scan offset is set to
            // the new scan translation. The aim receives both translations and the rotation.
            var previousGateSetups = _boxGates.ExtractSetup();
            ComputationZoneInternal.Move(translationAlongScanAxis, 0, rotation, false);
            _boxGates.FlipBoxGatesIfNeeded(previousGateSetups, BindGateToZoneInIndex, probePositioningChangeEventArgs);
            ComputationZone.ScanOffset.Value = translationAlongScanAxis;
            MoveAim(translationAlongScanAxis, translationAlongIndexAxis, rotation);
            // Only a Skew change counts as a flip, which keeps TCG so it can be mirrored on
            // rebuild.
            var skewWasFlipped = probePositioningChangeEventArgs.PropertyName == nameof(IProbePositioning.Skew);
            ComputationZoneInternal.RaiseComputationZoneChanged(skewWasFlipped);
        }

        private void MoveAim(double translationAlongScanAxis, double translationAlongIndexAxis, double rotation)
        {
            _aim?.UpdateAmplitudesAndPositions(_aim.Amplitudes, translationAlongScanAxis, translationAlongIndexAxis, rotation);
        }

        internal static void GetTransformation(IProbePositioning probePositioning, Specimen.ISpecimen specimen, out double translationAlongScanAxis, out double translationAlongIndexAxis, out double rotation)
        {
            // The sign of the skew is dropped, so -90 behaves like 90. Within 0.001 degrees, 90
            // gives rotation 0 and 270 gives rotation 180. Both add the specimen origin to the
            // probe offsets.
            var skew = Math.Abs(probePositioning.Skew.Value);
            var originIndexOffset = specimen.GetOriginIndexOffsetInMeter();
            var originScanOffset = specimen.GetOriginScanOffsetInMeter();
            if (Math.Abs(skew - 90) < .001)
            {
                translationAlongScanAxis = probePositioning.ScanOffset.Value + originScanOffset;
                translationAlongIndexAxis = probePositioning.IndexOffset.Value + originIndexOffset;
                rotation = 0;
                return;
            }

            if (Math.Abs(skew - 270) < .001)
            {
                translationAlongScanAxis = probePositioning.ScanOffset.Value + originScanOffset;
                translationAlongIndexAxis = probePositioning.IndexOffset.Value + originIndexOffset;
                rotation = 180.0;
                return;
            }

            throw new NotSupportedException($"{nameof(TotalFocusingMethodContextGroup)} : {nameof(IProbePositioning.Skew)} should always be 90 or 270.");
        }

        private void ProgramContext(uint firstColumnId, uint contextId, IEnumerator<uint> enumeratorContextIdForCoeff, HashSet<uint> firingIds, HashSet<uint> receivers, ICollection<uint> columnIDs)
        {
            // Example: first column 100 and context 3 give column 100 + 3 = 103. The enumerator
            // moves one step per call, so callers must pass contexts in ascending ID order.
            var columnId = firstColumnId + contextId;
            enumeratorContextIdForCoeff.MoveNext();
            var getCoefficients = new Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>>(GetTransmissionCoefficients);

            // Transmission coefficients come from pulser rows in TFM and from VSA beams in plane
            // wave imaging.
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                getCoefficients = new Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>>(GetVsaCoefficients);
            }

            var tfmColumn = HsgBridgeConverter.ConvertToBridgeTfmColumn(
                ComputationZone,
                TfmMode,
                IsEnvelopeEnabled,
                GetReceptionCoefficients,
                getCoefficients,
                firingIds,
                receivers,
                enumeratorContextIdForCoeff.Current);
            _configParams.DataProgramming.Configuration.TotalFocusingMethod.AddTotalFocusingMethodColumn(columnId, tfmColumn);
            columnIDs.Add(columnId);
        }

        private List<Tuple<bool, double[]>> GetReceptionCoefficients(HashSet<uint> tfmReceivers, uint columnIdForCoeff)
        {
            var receiverCoefficientsForProg = new List<Tuple<bool, double[]>>();

            // Entries below the smaller of the first TFM receiver and the first settings receiver
            // are padded with inactive empty arrays. Then each settings receiver gets one entry,
            // filled only when it is in the TFM set. Example: settings receivers 32 to 63 with TFM
            // receivers 40 to 47 give 32 pads and then 32 entries, 8 of them filled.
            var indexOfFirstRelevantReceiver = Math.Min(tfmReceivers.First(), _fullMatrixCaptureSettings.Receivers.First());
            for (var ii = 0; ii < indexOfFirstRelevantReceiver; ii++)
            {
                AddEmptyArray(receiverCoefficientsForProg);
            }

            foreach (var frontEndLawReceiver in _fullMatrixCaptureSettings.Receivers)
            {
                var containsReceiver = tfmReceivers.Contains(frontEndLawReceiver);

                if (containsReceiver)
                {
                    AddArrayOfReceptionCoefficients(frontEndLawReceiver, columnIdForCoeff, receiverCoefficientsForProg);
                }
                else
                {
                    AddEmptyArray(receiverCoefficientsForProg);
                }
            }
            return receiverCoefficientsForProg;
        }

        private List<Tuple<bool, double[]>> GetTransmissionCoefficients(HashSet<uint> tfmPulsers, uint columnIdForCoeff)
        {
            List<Tuple<bool, double[]>> transmissionCoefficientsForProg = new List<Tuple<bool, double[]>>();

            // Padding follows the same rule over the non-sparse pulser list. A filled entry is
            // marked active only if that pulser is also in the sparse-applied pulser list.
            var pulsers = _fullMatrixCaptureSettings.PulsersWithoutSparse;

            var indexOfFirstRelevantPulser = Math.Min(tfmPulsers.First(), pulsers.First());
            for (var ii = 0; ii < indexOfFirstRelevantPulser; ii++)
            {
                AddEmptyArray(transmissionCoefficientsForProg);
            }

            foreach (var flsPulser in pulsers)
            {
                var containsPulser = tfmPulsers.Contains(flsPulser);
                if (containsPulser)
                {
                    AddArrayOfTransmissionCoefficients(
                        flsPulser,
                        columnIdForCoeff,
                        transmissionCoefficientsForProg,
                        _fullMatrixCaptureSettings.Pulsers.Contains(flsPulser));
                }
                else
                {
                    AddEmptyArray(transmissionCoefficientsForProg);
                }
            }

            return transmissionCoefficientsForProg;
        }

        internal List<Tuple<bool, double[]>> GetVsaCoefficients(HashSet<uint> firingIds, uint columnIdForCoeff)
        {
            List<Tuple<bool, double[]>> transmissionCoefficientsForProg = new List<Tuple<bool, double[]>>();

            // One active entry per firing ID, in set enumeration order, with no padding.
            foreach (var firingId in firingIds)
            {
                AddArrayOfTransmissionCoefficients(firingId, columnIdForCoeff, transmissionCoefficientsForProg, true);
            }

            return transmissionCoefficientsForProg;
        }

        private void UpdateVsaCalculatorParameters()
        {
            // Uses the velocity of the last transmission wave type. Example: tandem with shear
            // transmits Shear, Shear, so the shear velocity is used.
            var waveType = WaveTypesInTransmission.Last();
            var propagationVelocity = _velocities[waveType].TotalVelocity.Value;

            CalculatorUpdater.UpdateVirtualSourceApertureSetup(_vsaFiringLaw, Pulsers, propagationVelocity);
        }

        private void UpdateVsaCalculatorParametersAndUpdateAim()
        {
            UpdateVsaCalculatorParameters();

            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        private void AddArrayOfReceptionCoefficients(uint receiver, uint columnIdForCoeff, ICollection<Tuple<bool, double[]>> receiverCoefficientsForProg)
        {
            var coefficients = PairCoefficients.GetReceptionCoefficients(receiver, columnIdForCoeff);
            receiverCoefficientsForProg.Add(new Tuple<bool, double[]>(true, coefficients));
        }


        private static void AddEmptyArray(ICollection<Tuple<bool, double[]>> coefficientsForProg)
        {
            // An inactive entry with an empty array keeps its position in the coefficient list.
            coefficientsForProg.Add(new Tuple<bool, double[]>(false, System.Array.Empty<double>()));
        }

        private void AddArrayOfTransmissionCoefficients(uint firingId, uint columnIdForCoeff, ICollection<Tuple<bool, double[]>> transmissionCoefficients, bool isPulserCoefficientsActive)
        {
            var coefficients = PairCoefficients.GetTransmissionCoefficients(firingId, columnIdForCoeff);
            transmissionCoefficients.Add(new Tuple<bool, double[]>(isPulserCoefficientsActive, coefficients));
        }

        private static List<List<double>> ConvertLawsToVsaDelays(List<VsaLawSetup> vsaLawsSetup)
        {
            var delaysPerLaw = new List<List<double>>();
            foreach(var vsaLawSetup in vsaLawsSetup)
            {
                var delays = vsaLawSetup.ElementsOutputSetup.ConvertAll(e => e.Delay);
                delaysPerLaw.Add(delays);
            }
            return delaysPerLaw;
        }

        private static List<VsaLawSetup> ConvertVsaDelaysToLaws(List<List<double>> vsaDelays)
        {
            // Each delay becomes an active element output, indexed from 0 in list order.
            var lawsSetup = new List<VsaLawSetup>();
            foreach(var vsaDelayPerLaw in vsaDelays)
            {
                var elementsOutputSetup = new List<ElementOutputSetup>();
                var index = 0u;
                foreach(var delay in vsaDelayPerLaw)
                {
                    var output = new ElementOutputSetup
                    {
                        Index = index,
                        Delay = delay,
                        State = true,
                    };
                    elementsOutputSetup.Add(output);
                    index++;
                }
                lawsSetup.Add(new VsaLawSetup
                {
                    ElementsOutputSetup = elementsOutputSetup,
                });
            }

            return lawsSetup;
        }

        private static IOrderedEnumerable<uint> OrderContextIDsFromRotation(ITotalFocusingMethodContextCollection contextCollection, double rotation)
        {
            // Rotation 0 keeps ascending context IDs and 180 reverses them. Any other rotation
            // throws NotSupportedException.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(rotation, 0))
            {
                return contextCollection.Keys.OrderBy(k => k);
            }

            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(rotation, 180))
            {
                return contextCollection.Keys.OrderByDescending(k => k);
            }

            throw new NotSupportedException("The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
        }

        private void SubscribeToInputChanges()
        {
            // Changes to acquisition gain, index offset, reference context, rectification, wave
            // types and reference amplitude, plus the settings' elements, analog gain, pulse width
            // and pulser frequency, each raise one setup-changed notification.
            GroupGain.AcquisitionGain.PropertyChanged += RaiseSetupChangedEvent;
            IndexOffset.PropertyChanged += RaiseSetupChangedEvent;
            _referenceContextId.PropertyChanged += RaiseSetupChangedEvent;
            _rectificationType.PropertyChanged += RaiseSetupChangedEvent;
            _waveTypesInTransmission.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _waveTypesInReception.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _referenceAmplitude.PropertyChanged += RaiseSetupChangedEvent;

            SubscribeToFullMatrixCaptureSettings();
        }

        private void SubscribeToFullMatrixCaptureSettings()
        {
            _fullMatrixCaptureSettings.Pulsers.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _fullMatrixCaptureSettings.Receivers.CollectionChanged += RaiseSetupCollectionChangedEvent;

            _fullMatrixCaptureSettings.AnalogGain.PropertyChanged += RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulseWidth.PropertyChanged += RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulserFrequency.PropertyChanged += RaiseSetupChangedEvent;
        }

        private void UnsubscribeToInputChanges()
        {
            GroupGain.AcquisitionGain.PropertyChanged -= RaiseSetupChangedEvent;
            IndexOffset.PropertyChanged -= RaiseSetupChangedEvent;
            _referenceContextId.PropertyChanged -= RaiseSetupChangedEvent;
            _rectificationType.PropertyChanged -= RaiseSetupChangedEvent;
            _referenceAmplitude.PropertyChanged -= RaiseSetupChangedEvent;
            _waveTypesInTransmission.CollectionChanged -= RaiseSetupCollectionChangedEvent;
            _waveTypesInReception.CollectionChanged -= RaiseSetupCollectionChangedEvent;

            UnsubscribeFromFullMatrixCaptureSettings();
        }

        private void UnsubscribeFromFullMatrixCaptureSettings()
        {
            _fullMatrixCaptureSettings.Pulsers.CollectionChanged -= RaiseSetupCollectionChangedEvent;
            _fullMatrixCaptureSettings.Receivers.CollectionChanged -= RaiseSetupCollectionChangedEvent;

            _fullMatrixCaptureSettings.AnalogGain.PropertyChanged -= RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulseWidth.PropertyChanged -= RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulserFrequency.PropertyChanged -= RaiseSetupChangedEvent;
        }

        private void RaiseSetupChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void RaiseSetupCollectionChangedEvent(object sender, NotifyCollectionChangedEventArgs e)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void SetScattererAngle(double value)
        {
            _scattererAngleValue = value;
            // The angle is always stored, but only a directional scatterer triggers an aim update.
            if (UpdateAimOnChange && IsScattererDirectional.Value)
            {
                RequestUpdateAim();
            }
        }
        private void SetScattererDirectional(bool value)
        {
            _isScattererDirectionalValue = value;
            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        private void OnTFMAmplitudeFidelityParamsChanged(bool clearTcg)
        {
            // Under AutoStep the step is flagged for recomputation. Both PCI backups are always
            // emptied, so a later envelope or mode switch restores no curves built for the old
            // parameters.
            if (ComputationZoneInternal.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                _shouldUpdateComputationZoneFromAmplitudeFidelity = true;
            }
            UpdateAmplitudeFidelity();
            if (clearTcg)
            {
                ClearTcg();
            }
            ClearPhaseCoherenceBackup(_phaseCoherenceConfigurationBackupEnvelopeOn);
            ClearPhaseCoherenceBackup(_phaseCoherenceConfigurationBackupEnvelopeOff);
        }

        private void ClearTcg()
        {
            // Clears the calibration flag, every context's TCG curve and the uncalibrated area, in
            // that order.
            _calibrationState.ClearTimeCorrectedGainCalibration();

            foreach (var context in _contexts.Values)
            {
                context.EditableTcgCurve.Clear();
            }
            _uncalibratedArea.Clear();
        }

        private void UpdateAmplitudeFidelity()
        {
            // The read-only flag is lifted only for this write, then set again.
            _amplitudeFidelity.IsReadOnly = false;
            var amplitudeFidelityParams = new TFMAmplitudeFidelityParams(this);
            _amplitudeFidelity.SetValue(TFMAmplitudeFidelityCalculator.CalculateAmplitudeFidelity(amplitudeFidelityParams));
            _amplitudeFidelity.IsReadOnly = true;
        }

        private Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ParametersBackup.ITFMCalculatorParametersBackup CreateCalculatorParametersBackup()
        {
            return _calculatorParametersBackupFactory.CreateBackup();
        }

        private bool VerifyIfCoefficientsUpToDate()
        {
            // No snapshot yet means no calculation has happened, so the coefficients are reported
            // stale.
            if (_calculatorParametersBackup == null)
            {
                return false;
            }

            var calculatorParametersBackup = CreateCalculatorParametersBackup();
            return _calculatorParametersBackup.Equals(calculatorParametersBackup);
        }

        private int GetLastReceiverValue()
        {
            // Example: first receiver 64 with aperture 32 gives 95.
            return _firstReceiverValue + _receiverAperture.Value - 1;
        }

        private int GetLastPulserValue()
        {
            return _firstPulser.Value + _pulserAperture.Value - 1;
        }

        private int GetMaxPulserAperture()
        {
            // Capped by both the capability bound for the current capture type and the count of
            // available pulsers.
            return Math.Min(GetCapabilitiesPulserUpperBoundary(), ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers.Count);
        }

        private int GetMaxReceiverAperture()
        {
            return Math.Min(GetCapabilitiesReceiverUpperBoundary(), ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers.Count);
        }

        private void ReinitializePulserAperture()
        {
            // Aperture and first pulser are reset under the guard, so the list swapped in by
            // ReinitializeAperture is not rebuilt. The first pulser's maximum is recomputed after
            // the aperture so it matches the new aperture.
            var needToUpdatePulsers = _needToUpdatePulsers;
            _needToUpdatePulsers = false;

            _pulserAperture.Maximum = GetMaxPulserAperture();
            _pulserAperture.Value = GetMaxPulserAperture();
            _firstPulser.Maximum = GetMaxFirstPulser();
            _firstPulser.Value = 0;

            _needToUpdatePulsers = needToUpdatePulsers;
        }

        private void ReinitializeReceiverAperture()
        {
            // The receiver aperture returns to its maximum with receiver rebuilds held off. The
            // receiver list itself was already replaced by ChangeReceivers in
            // ReinitializeAperture.
            var needToUpdateReceivers = _needToUpdateReceivers;
            _needToUpdateReceivers = false;

            _firstPulser.SetValue(0);
            _receiverAperture.Maximum = GetMaxReceiverAperture();
            _receiverAperture.SetValue(GetMaxReceiverAperture());

            _needToUpdateReceivers = needToUpdateReceivers;
        }

        private int GetCapabilitiesPulserUpperBoundary()
        {
            var capabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;

            // Plane wave imaging reads the VSA pulser bound. Every other capture type reads the
            // TFM pulser bound.
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                return (int)capabilities.PulserQuantityIntervalVsa.UpperBoundary;
            }
            
            return (int)capabilities.TotalFocusingMethodCapabilities.PulserQuantityInterval.UpperBoundary;
        }

        private int GetCapabilitiesReceiverUpperBoundary()
        {
            var capabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;

            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                return (int)capabilities.ReceiverQuantityIntervalVsa.UpperBoundary;
            }

            return (int)capabilities.TotalFocusingMethodCapabilities.ReceiverQuantityInterval.UpperBoundary;
        }

        private void RestoreOrClearTcg()
        {
            // Reads the gain's flag, which UpdateTfmMode has already switched. Entering PCI saves
            // the current TCG under the current envelope state and clears it. Leaving PCI restores
            // the backup for that envelope state.
            if(_groupGain.IsPhaseCoherenceEnabled)
            {
                UpdatePhaseCoherenceBackup(_isEnvelopeEnabled ? _phaseCoherenceConfigurationBackupEnvelopeOn : _phaseCoherenceConfigurationBackupEnvelopeOff);
                ClearTcg();
            }
            else
            {
                RestoreAndSwapPhaseCoherenceBackup();
            }
        }
    }
}
