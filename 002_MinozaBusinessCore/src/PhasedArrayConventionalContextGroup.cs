/*
 * Holds one phased-array/conventional acquisition group's ultrasound settings as observable,
 * bounded and choice values and publishes them through many interfaces. Several getters pass
 * values through StateConstraintUtility.IfAvailable, using the constraint set read from the
 * current data-programming capabilities each time. Gate events, beam formation, contexts, ray
 * tracing and the reference context are stored in the shared BeamsCollections instance rather than
 * here. Assigning new beam generation parameters disposes the previous ones and updates gates. For
 * non-sectorial formations it also syncs legacy formation type, transceiver mode and sizing types,
 * then refreshes the beam spread calculator and raises BeamGenerationParametersChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Filter;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup, IPhasedArrayConventionalContextGroup, IContextGroup, IUltrasoundSettings, Minoza.Model.Data.IFormationPositionsProvider, IDgsUpdater, IObservablePipelineConfiguration, IContextGroupSetter, IEditableConventionalUpdater, IDisposable
    {
        private const double DefaultTofdReferenceAmplitude = 60.0;
        private const double DefaultReferenceAmplitude = 80.0;
        private readonly IDataAreaIndexResolutionSetter _globalDataArea;
        private readonly IRessourceAllocator _contextQuantityAllocator;
        private readonly BeamsCollections _beamsCollections;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        private readonly ScopableDelegateFactory _pipelineConfigScopeGenerator;
        private readonly IBeamGenerator _beamGenerator;
        private int _pipelineConfigScopeCounter;
        private PhasedArrayConfiguration _currentPipelineConfiguration;
        private BoundedValue<double> _pulseWidth;
        private BoundedValue<double> _pulserFrequency;
        private BoundedValue<double> _rejectionLevel;
        private BoundedValue<double> _wedgeDelay;
        private ObservableValue<bool> _isVideoFilterEnabled;
        private double _videoSmoothingFilterFrequency;
        private ChoiceValue<uint> _averagingFactor;
        private ChoiceValue<TransceiverMode> _transceiverMode;
        private AScanSynchronization _aScanSynchronizationManager;
        private ChoiceValue<SynchronizationSource> _aScanSynchronizationSource;
        private ChoiceValue<RectificationType> _rectificationType;
        private ChoiceValue<FilterInfo> _filter;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private Specimen.Specimen _specimen;
        private readonly BoundedValue<double> _referenceAmplitude;
        private ChoiceValue<FormationType> _beamFormationType;
        private ChoiceValue<PulseWidthType> _pulseWidthType;
        private ObservableValue<bool> _isLawGenerationSupported;
        private ObservableValue<bool> _areReceiverDelaysAdjustedForInstrumentLimitations;
        private readonly BoundedValue<double> _totalLawsAperture;
        private LocalObservableList<TransceiverMode> _transceiverModes;
        private ICommonBeamGenerationParameters _beamGenerationParameters;
        private readonly ContextGroupBeamGenerationParametersFactory _groupBeamParametersFactory;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly Velocity _velocity;
        private readonly Func<IPhasedArrayConventionalContextGroup, bool> _canHaveAScanSynchro;
        private CalibrationStateWrapper<double> _wedgeDelayCalibrationStateWrapper;
        private CalibrationStateWrapper<double> _pulseWidthCalibrationStateWrapper;
        private CalibrationStateWrapper<PulseWidthType> _pulseWidthTypeCalibrationStateWrapper;
        private CalibrationStateWrapper<TransceiverMode> _transceiverModeCalibrationStateWrapper;
        private readonly ConfigurationParameter _configParams;
        /// <summary>
        /// Velocity per wave type; exposed read-only through Velocities, which shares the
        /// GroupVelocities constraint field with Velocity and WaveType.
        /// </summary>
        private readonly ObservableDictionary<WaveType, IVelocity> _velocities;
        private readonly ChoiceValue<WaveType> _waveTypeChoice;
        private WaveType _waveType;
        private readonly LocalObservableList<WaveType> _availableWaveTypes;
        private readonly CalibrationStateWrapper<WaveType> _waveTypeCalibrationStateWrapper;
        /// <summary>
        /// Backing object returned by DataArea.
        /// </summary>
        private readonly GroupDataArea _groupDataArea;
        private InspectionTechnique _inspectionTechniqueValue;
        private readonly ChoiceValue<InspectionTechnique> _inspectionTechnique;
        private readonly ObservableList<RectificationType> _availableRectificationTypes;
        private readonly AngleCorrectedBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;
        private readonly BeamSpreadUpdater _beamSpreadUpdater;
        private readonly bool _lawSetSupportsShear;
        private readonly Func<FormationType, FormationType, bool> _canChangeFormationType;
        private bool _isApplyingSetup;
        private readonly ISscanFactorsChangedNotifier _sscanFactorsChangedNotifier;
        private readonly ICalibrationService _calibrationService;
        private readonly IPulserVoltage _pulserVoltage;
        private readonly Action<PhasedArrayConventionalContextGroup> _onVelocityChanged;
        private readonly CalibrationState _calibrationState;
        private readonly INotificationLock _parentNotificationLock;
        private bool _applySscanDgsCorrection;
        private double _factor;
        private State _currentState;
        private readonly Func<InspectionType> _inspectionTypeAccessor;
        private readonly Func<bool> _setupHasMoreThanOneGroup;
        private readonly Sizing _sizing;
        private IValueProperty<int> _selectedContextId;
        private DGSGroupInfo _dgsInfo;
        /// <summary>
        /// One object serves both the editable and the read-only merged B-scan window properties.
        /// </summary>
        private readonly MergedBScanWindow _mergedBScanWindow;
        /// <summary>
        /// Exposed both as IInternalGroupGain and, through the explicit IContextGroup member, as
        /// IGroupGain, so both views share one gain object.
        /// </summary>
        private readonly GroupGain _groupGain;

        /// <summary>
        /// Assigns nothing, so every field and get-only property keeps its default; non-overridden
        /// members that dereference _beamsCollections, _configParams or DeviceCapabilities throw
        /// NullReferenceException on such an instance, while Gates and ContextsCount return null
        /// and 0.
        /// </summary>
        internal PhasedArrayConventionalContextGroup()
        {
        }

        public event EventHandler LawFormationConfigurationChanged;
        /// <summary>
        /// Add and remove go straight to _beamsCollections, so handlers live on that collection;
        /// because the field is readonly, a subscription stays attached until removed with the same
        /// delegate.
        /// </summary>
        public event EventHandler GateCollectionChanged
        {
            add
            {
                _beamsCollections.GateCollectionChanged += value;
            }
            remove
            {
                _beamsCollections.GateCollectionChanged -= value;
            }
        }

        /// <summary>
        /// Forwards subscriptions to _beamsCollections in the same way as GateCollectionChanged.
        /// </summary>
        public event GatesEnabledChangedHandler GatesEnabledChanged
        {
            add
            {
                _beamsCollections.GatesEnabledChanged += value;
            }
            remove
            {
                _beamsCollections.GatesEnabledChanged -= value;
            }
        }

        public event ConfigurationChangeHandler PipelineConfigurationChanging;
        public event ConfigurationChangeHandler PipelineConfigurationChanged;

        public event Action<InspectionTechnique> InspectionTechniqueChanged;
        public event Action<ProbeAssemblyIdentifier> ProbeFrequencyChanged;
        public event Action ApplySscanDgsCorrectionChanged;
        public event Action ScanOffsetChanged;

        /// <summary>
        /// No local copy is kept; reads and writes go to _beamsCollections, so the value seen here
        /// is whatever the collection currently holds.
        /// </summary>
        internal BeamFormation BeamFormation
        {
            get
            {
                return _beamsCollections.BeamFormation;
            }
            set
            {
                _beamsCollections.BeamFormation = value;
            }
        }

        internal DeviceCapabilities DeviceCapabilities { get; }
        internal IBeamGenerator BeamGenerator => _beamGenerator;
        internal BeamsCollections BeamCollection => _beamsCollections;

        /// <summary>
        /// Resolved through the configuration chain on every access, so availability checks use the
        /// constraints in effect at the moment a property is read.
        /// </summary>
        private IStateConstraints StateConstraints
        {
            get
            {
                return _configParams.DataProgramming.Capabilities.Constraints;
            }
        }
        internal virtual NotificationLock NotificationLock { get; }
        public uint ID => GroupIdentifier.Identifier;
        public virtual GroupIdentifier GroupIdentifier { get; }
        public virtual Technology GroupTechnology { get; }
        public ConnectorIdentifier RootConnectorIdentifier { get; }
        public virtual ProbeAssemblyIdentifier ProbeAssemblyIdentifier { get; }
        public virtual Technology ConnectorTechnology { get; }
        public double AscanTimeResolution => DeviceCapabilities.AscanTimeResolution;
        public virtual IDataArea DataArea => _groupDataArea;

        /// <summary>
        /// The constraints, the GroupAScanWindow field and the collection's window are handed to
        /// IfAvailable on each read, which decides what callers receive.
        /// </summary>
        public virtual IAScanWindow AScanWindow => StateConstraintUtility.IfAvailable<AScanWindowForGroup>(StateConstraints, ConstraintField.GroupAScanWindow, _beamsCollections.AScanWindow);

        public IChoiceValue<SynchronizationSource> AScanSynchronization => _aScanSynchronizationSource;
        public virtual ulong CurrentStoppingAcquisitionId => _configParams.GetCurrentStoppingAcquisitionConfigurationId();
        public virtual ulong CurrentNotStoppingAcquisitionId => _configParams.GetCurrentNotStoppingAcquisitionConfigurationId();
        /// <summary>
        /// Builds a new list on every read from the dictionary values, in enumeration order; the
        /// list is a snapshot and does not follow later context changes, unlike the id-ordered
        /// Contexts.
        /// </summary>
        public IReadOnlyList<IInternalContext> InternalContexts => _beamsCollections.Contexts.Values.ToList();
        public virtual IReadOnlyList<IContext> Contexts => GetIdOrderedContextList();
        public virtual IContextCollection ContextCollection => _beamsCollections.Contexts;
        public IBoundedValue<double> TotalLawsAperture => _totalLawsAperture;
        public IGateCollection Gates => _beamsCollections?.GateCollection;
        /// <summary>
        /// Gated by the GroupWedgeDelay constraint field each time it is read; the other bounded
        /// values below are returned directly.
        /// </summary>
        public IBoundedValue<double> WedgeDelay => StateConstraintUtility.IfAvailable(StateConstraints, ConstraintField.GroupWedgeDelay, _wedgeDelay);
        public IBoundedValue<double> PulseWidth => _pulseWidth;
        public IBoundedValue<double> PulserFrequency => _pulserFrequency;
        public IBoundedValue<double> RejectionLevel => _rejectionLevel;
        public IObservableValue<bool> IsVideoFilterEnabled => _isVideoFilterEnabled;
        public IChoiceValue<uint> AveragingFactor => _averagingFactor;
        public IChoiceValue<TransceiverMode> TransceiverMode => _transceiverMode;
        public virtual IChoiceValue<InspectionTechnique> InspectionTechnique => _inspectionTechnique;
        public ISizing Sizing => _sizing;
        /// <summary>
        /// Both position maps return null, so callers must handle a missing map.
        /// </summary>
        public IReadOnlyDictionary<uint, LineSegment> ContextPositions => null;
        public IReadOnlyDictionary<uint, LineSegment> ContextPositionsRaster => null;
        public IChoiceValue<RectificationType> RectificationType => _rectificationType;
        public IChoiceValue<FilterInfo> Filter => _filter;

        /// <summary>
        /// The flag lives in the data layer's A-scan configuration keyed by GroupIdentifier, not in
        /// this object, so setting it writes through immediately.
        /// </summary>
        public bool InterpolationEnabled
        {
            get => AScanConfiguration.GetInterpolationEnabled(GroupIdentifier);
            set => AScanConfiguration.SetInterpolationEnabled(GroupIdentifier, value);
        }
        public uint InterpolationFactor => AScanConfiguration.GetInterpolationFactor(GroupIdentifier);

        public virtual IChoiceValue<FormationType> BeamFormationType => _beamFormationType;

        public Model.UltrasoundTechnology.IAngleCorrectedBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider =>
            _angleCorrectedBeamFormationPositioningProvider;

        public IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider { get; }

        public IBoundedValue<double> ReferenceAmplitude => _referenceAmplitude;
        internal CalibrationState CalibrationStateInternal { get; }
        public IDacCalibrationReporter DacCalibrationReporter => CalibrationStateInternal;
        public ICalibrationState CalibrationState => CalibrationStateInternal;
        public IRayTracingAccessor RayTracing => _beamsCollections.RayTracingAccessor;
        public IBoundedValue<int> ReferenceContextId => _beamsCollections.ReferenceContextId;

        /// <summary>
        /// Returns the same field as CurrentConfiguration, typed as the base configuration for the
        /// observable pipeline interface.
        /// </summary>
        ConfigurationBase IObservablePipelineConfiguration.CurrentConfiguration =>
            _currentPipelineConfiguration;

        public virtual PhasedArrayConfiguration CurrentConfiguration => _currentPipelineConfiguration;
        internal ObservableValue<bool> IsGeneratorAvailable { get; private set; }
        public IChoiceValue<PulseWidthType> PulseWidthType => _pulseWidthType;
        /// <summary>
        /// Exposes the internal settable value read-only to interface callers.
        /// </summary>
        IObservableValue<bool> IPhasedArrayConventionalContextGroup.IsGeneratorAvailable => IsGeneratorAvailable;
        public IObservableValue<bool> IsLawGenerationSupported => _isLawGenerationSupported;
        public IObservableValue<bool> AreDelaysAdjustedForInstrumentLimitations =>
            _areReceiverDelaysAdjustedForInstrumentLimitations;

        /// <summary>
        /// Plain auto-properties with no validation or change notification; callers must keep
        /// LawFile and AreDelaysUpToDate consistent themselves.
        /// </summary>
        public byte[] LawFile { get; set; }

        public bool AreDelaysUpToDate { get; set; }

        /// <summary>
        /// Gated by the GroupVelocities constraint field, like Velocities and WaveType below.
        /// </summary>
        public virtual IVelocity Velocity => StateConstraintUtility.IfAvailable(StateConstraints, ConstraintField.GroupVelocities, _velocity);

        public virtual ICommonBeamGenerationParameters BeamGenerationParameters
        {
            get
            {
                return _beamGenerationParameters;
            }
            private set
            {
                // The whole update runs inside this scope over _beamFormationType, which is
                // disposed only after BeamGenerationParametersChanged has fired.
                using (new NotifyIfObservableValueChanged<FormationType>(_beamFormationType))
                {
                    // The null check skips the first assignment, and the reference check keeps
                    // re-assigning the same instance from disposing the object the group then
                    // keeps.
                    if (_beamGenerationParameters != null && !ReferenceEquals(_beamGenerationParameters, value))
                    {
                        _beamGenerationParameters.Dispose();
                    }

                    // Runs before the field is replaced, so code inside UpdateGates reading
                    // _beamGenerationParameters still sees the previous instance; value must not
                    // be null, or this line throws after the old parameters were disposed.
                    UpdateGates(value.BeamFormationType);

                    _beamGenerationParameters = value;
                    // Sectorial parameters skip the legacy formation type, transceiver mode and
                    // sizing type updates; the beam spread calculator refresh and the event below
                    // run for every formation type.
                    if (_beamGenerationParameters.BeamFormationType != FormationType.Sectorial)
                    {
                        SetBeamFormationTypeInLegacy(_beamGenerationParameters.BeamFormationType);
                        UpdateTransceiverModeFromBeamGenerationParameters(value);
                        UpdateAvailableSizingTypesIfNeeded(_beamGenerationParameters.BeamFormationType);
                    }

                    UpdateBeamSpreadUpdaterCalculator();

                    // Carries ProbeAssemblyIdentifier so listeners can tell which probe assembly's
                    // parameters changed.
                    BeamGenerationParametersChanged?.Invoke(ProbeAssemblyIdentifier);
                }
            }
        }

        public virtual IObservableReadOnlyDictionary<WaveType, IVelocity> Velocities => StateConstraintUtility.IfAvailable(StateConstraints, ConstraintField.GroupVelocities, _velocities);
        public virtual IChoiceValue<WaveType> WaveType => StateConstraintUtility.IfAvailable(StateConstraints, ConstraintField.GroupVelocities, _waveTypeChoice);
        public IInternalGroupGain GroupGain => _groupGain;
        IGroupGain IContextGroup.GroupGain => GroupGain;
        public IDGSGroupInfo DgsInfo => _dgsInfo;

        /// <summary>
        /// Reads the choice value directly, so it throws if _beamFormationType is null, unlike the
        /// null-tolerant IsConventional.
        /// </summary>
        public virtual FormationType FormationType => _beamFormationType.Value;

        /// <summary>
        /// Yields 0 when _beamsCollections is null instead of throwing.
        /// </summary>
        public int ContextsCount => _beamsCollections?.Contexts.Count ?? 0;

        /// <summary>
        /// Answers for the whole group from the first context in id order; First throws
        /// InvalidOperationException if the group has no contexts.
        /// </summary>
        public bool IsSizingCurveSynchronized()
        {
            return Contexts.First().IsSizingCurveSynchronized();
        }

        internal event EventHandler ContextQuantityChanged;
        internal event Action<ProbeAssemblyIdentifier> BeamGenerationParametersChanged;
        /// <summary>
        /// Beam spread generation is needed only for a conventional formation combined with the TOFD
        /// technique.
        /// </summary>
        private bool IsBeamSpreadGenerationNeeded => IsConventional && IsTofd;
        /// <summary>
        /// A null choice value compares unequal to Conventional, so this yields false instead of
        /// throwing; IsTofd behaves the same way.
        /// </summary>
        private bool IsConventional => _beamFormationType?.Value == FormationType.Conventional;

        public bool IsTofd => _inspectionTechnique?.Value == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd;

        /// <summary>
        /// The equality guard raises ApplySscanDgsCorrectionChanged only on a real change; the
        /// event carries no value, so handlers read this property.
        /// </summary>
        public bool ApplySscanDgsCorrection
        {
            get
            {
                return _applySscanDgsCorrection;
            }
            set
            {
                if (_applySscanDgsCorrection == value)
                {
                    return;
                }

                _applySscanDgsCorrection = value;
                ApplySscanDgsCorrectionChanged?.Invoke();
            }
        }

        /// <summary>
        /// Only this class can replace the list; callers receive the list reference itself.
        /// </summary>
        public IList<DelayCalculatorError> CalculationBeamErrors { get; private set; }

        public IEditableMergedBScanWindow EditableMergedBScanWindow => _mergedBScanWindow;
        public IMergedBScanWindow MergedBScanWindow => _mergedBScanWindow;

        public event Action<IPhasedArrayConventionalContextGroup> TransceiverModeChanged;
        /// <summary>
        /// Resolved through _configParams on every access, so the interpolation members always use
        /// the current data-layer A-scan configuration.
        /// </summary>
        private IDataLayerAScanConfiguration AScanConfiguration =>
            _configParams.DataProgramming.Configuration.AScan;

        /// <summary>
        /// Compares with whatever tolerance Comparison.AreApproximatelyEqual applies, so values
        /// such as 0.1 + 0.2 and 0.3, unequal under ==, can count as equal.
        /// </summary>
        private static bool AreNotEqual(double a, double b) => !Comparison.AreApproximatelyEqual(a, b);
    }
}
