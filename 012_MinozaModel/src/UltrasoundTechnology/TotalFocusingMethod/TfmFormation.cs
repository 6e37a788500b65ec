/*
 * Wraps a total focusing method group from the business layer as observable, bindable properties
 * for the presentation layer, and keeps the two in step. The constructor builds each property over
 * a business value, mostly through the shared property builder pool, collects most of them in a
 * disposable composite, and subscribes to business events; Dispose unsubscribes and releases them.
 * Wave type set choices are derived from the inspection technique, the matrix capture type,
 * whether the part's material has a shear velocity and whether the probe is dual phased array, and
 * are written back to the business group as transmission and reception wave type arrays. Once
 * SetIndexPosition has been called, a column observer tracks the current column, redirects
 * pipeline data to it and re-evaluates whether gain can be auto-adjusted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Diagnostic;
using Minoza.Model.Filter;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.Probe;
using Minoza.Model.Tool.Converter;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;
using static Minoza.BusinessCore.PhasedArray.ProbeConfigurationTypeExtensions;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Members read and write business state live through _businessGroup; the class keeps its own
    /// copy only of the selected wave type set and of the current state.
    /// </summary>
    internal sealed class TfmFormation : IInternalTfmFormation
    {
        #region Static Fields

        /// <summary>
        /// Offered for pulse echo when the material has a shear velocity, the probe is not dual
        /// phased array and plane wave imaging is off; without shear velocity RemoveShear reduces
        /// it to LL.
        /// </summary>
        internal static readonly WaveTypeSets[] PulseEchoWaveSets = {
            WaveTypeSets.LL,
            WaveTypeSets.LTT,
            WaveTypeSets.TLL,
            WaveTypeSets.TT
        };

        /// <summary>
        /// Offered for pulse echo in plane wave imaging; OnMatrixCaptureTypeChanged swaps the
        /// choice list to this array and falls back to LL when the current selection is not in it.
        /// </summary>
        internal static readonly WaveTypeSets[] PwiWaveSets = {
            WaveTypeSets.LL,
            WaveTypeSets.LTT
        };

        /// <summary>
        /// Tandem sets, including the three-leg LLL and TTT; without shear velocity RemoveShear
        /// keeps LL and LLL.
        /// </summary>
        internal static readonly WaveTypeSets[] TandemWaveSets = {
            WaveTypeSets.LL,
            WaveTypeSets.LTT,
            WaveTypeSets.TLL,
            WaveTypeSets.TT,
            WaveTypeSets.LLL,
            WaveTypeSets.TTT
        };

        /// <summary>
        /// Used for dual phased array probes in pulse echo whether or not plane wave imaging is on;
        /// RemoveShear leaves it unchanged.
        /// </summary>
        internal static readonly WaveTypeSets[] DmaDlaPulseEchoWaveSets = {
            WaveTypeSets.LL
        };

        /// <summary>
        /// Used for dual phased array probes in tandem; both entries are longitudinal only, so
        /// RemoveShear leaves it unchanged.
        /// </summary>
        internal static readonly WaveTypeSets[] DmaDlaTandemWaveSets = {
            WaveTypeSets.LL,
            WaveTypeSets.LLL,
        };

        #endregion

        #region Fields

        /// <summary>
        /// Source of almost every value exposed here; the properties are bound to its values, so a
        /// new capture settings object needs OnFullMatrixCaptureSettingsValueChanged to rebind
        /// them.
        /// </summary>
        private readonly ITotalFocusingMethodContextGroup _businessGroup;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly IInternalProbe _probe;
        /// <summary>
        /// Holds the properties built by the Create* helpers; properties made through out
        /// parameters or in the constructor body are disposed one by one in Dispose instead.
        /// </summary>
        private readonly DisposableComposite _disposables;

        /// <summary>
        /// Starts read-only and is then opened or closed by UpdatePulserFrequencyAvailability.
        /// </summary>
        private readonly NumericProperty<double> _pulserFrequency;
        /// <summary>
        /// Decides whether the pulser frequency can be edited; its IsPulserFrequencyAvailable
        /// change event drives the read-only flag of _pulserFrequency.
        /// </summary>
        private readonly PulserFrequencyAvailability _pulserFrequencyAvailability;

        private readonly NumericProperty<double> _pulseWidth;

        private readonly ChoiceProperty<TxMatrixSparsityType> _txMatrixSparsity;
        /// <summary>
        /// Items offered by WaveSets; its contents are swapped in place when the technique, capture
        /// type or material changes, so the same instance stays referenced by _waveTypeSetsValue.
        /// </summary>
        private readonly LocalObservableList<WaveTypeSets> _waveTypeSetsList;
        /// <summary>
        /// Choice value that reads and writes _waveTypeSets through delegates and reports itself
        /// read-only in every state except Calibration.
        /// </summary>
        private readonly ChoiceValue<WaveTypeSets> _waveTypeSetsValue;
        /// <summary>
        /// Selected wave type set; UpdateBusinessWaveTypeSets copies it to the business group and
        /// UpdateInspectionTechnique reloads it from there.
        /// </summary>
        private WaveTypeSets _waveTypeSets;
        private readonly NumericProperty<int> _firstPulser;
        private readonly NumericProperty<int> _pulserAperture;
        private readonly NumericProperty<int> _receiverAperture;
        private readonly NumericProperty<int> _firstReceiver;

        private readonly NumericProperty<int> _lastReceiver;

        private readonly NumericProperty<int> _lastPulser;

        private readonly Aim _aim;

        /// <summary>
        /// Created by the first SetIndexPosition call; null until then, which is why the column and
        /// index position getters fall back to 0.
        /// </summary>
        private TfmAScanCurrentColumnObserver _tfmColumnObserver;
        private readonly BoxGatesDataPlayback _boxGatesDataPlayback;
        /// <summary>
        /// Optional receiver of the auto-gain availability flag; set from outside and null-checked
        /// before each use.
        /// </summary>
        private ITfmCanAutoAdjustGainUpdater _canAutoAdjustGainUpdater;
        /// <summary>
        /// Last state passed to OnStateChanged; Setup makes the filter read-only and anything other
        /// than Calibration makes the wave sets read-only.
        /// </summary>
        private State _currentState;

        #endregion

        #region Events

        /// <summary>
        /// Forwards subscriptions straight to the business group, so handlers are attached there
        /// and not held by this object.
        /// </summary>
        public event Action TfmModeChanged
        {
            add { _businessGroup.TfmModeChanged += value; }
            remove { _businessGroup.TfmModeChanged -= value; }
        }

        /// <summary>
        /// The accessors read FullMatrixCaptureSettings at the time of each add or remove, so a
        /// matching add and remove must reach the same settings instance.
        /// </summary>
        public event Action MatrixCaptureTypeChanged
        {
            add { _businessGroup.FullMatrixCaptureSettings.MatrixCaptureTypeChanged += value; }
            remove { _businessGroup.FullMatrixCaptureSettings.MatrixCaptureTypeChanged -= value; }
        }

        /// <summary>
        /// Raised after the column observer reports a new column and the pipeline sources have been
        /// pointed at it.
        /// </summary>
        public event Action CurrentColumnIndexChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Editable element index; this and the other element properties step by 1, 5 or 10.
        /// </summary>
        public INumericProperty<int> FirstPulser
        {
            get { return _firstPulser; }
        }

        public INumericProperty<int> PulserAperture
        {
            get { return _pulserAperture; }
        }

        public INumericProperty<int> ReceiverAperture
        {
            get { return _receiverAperture; }
        }

        public INumericProperty<int> FirstReceiver
        {
            get { return _firstReceiver; }
        }

        public INumericProperty<int> LastReceiver
        {
            get { return _lastReceiver; }
        }

        public INumericProperty<int> LastPulser
        {
            get { return _lastPulser; }
        }

        public IColumnCollection Columns { get; }

        /// <summary>
        /// 0 until SetIndexPosition has created the column observer.
        /// </summary>
        public int CurrentColumnIndex => _tfmColumnObserver?.CurrentColumnIndex ?? 0;

        public double CurrentIndexPosition => _tfmColumnObserver?.CurrentIndexPosition ?? 0;

        /// <summary>
        /// Looked up on each read from the current column index, so it follows the observer without
        /// caching a context.
        /// </summary>
        public ITotalFocusingMethodContext CurrentContext => _businessGroup.TryGetContext(CurrentColumnIndex);

        public IComputationZone ComputationZone { get; }

        public IAim Aim
        {
            get { return _aim; }
        }

        public IObservableReadOnlyList<uint> Pulsers
        {
            get { return _businessGroup.Pulsers; }
        }

        public IObservableReadOnlyList<uint> Receivers
        {
            get { return _businessGroup.Receivers; }
        }

        public IChoiceProperty<InspectionTechnique> InspectionTechnique { get; }

        public INumericProperty<double> PulserFrequency
        {
            get { return _pulserFrequency; }
        }

        public IPciWhiteNoiseFilter PciWhiteNoiseFilter => _businessGroup.PciWhiteNoiseFilter;

        public INumericProperty<double> PulseWidth
        {
            get { return _pulseWidth; }
        }

        public IValueProperty<bool> AutomaticPulseWidth { get; }

        public IObservableValue<bool> IsScattererDirectional => _businessGroup.IsScattererDirectional;

        public INumericProperty<double> ScattererAngle { get; }

        public INumericProperty<double> NumberOfPointsPerLongitudinalWavelength { get; }

        public INumericProperty<double> NumberOfPointsPerTransverseWavelength { get; }

        public IChoiceProperty<WaveTypeSets> WaveSets { get; }
        public INumericProperty<double> AmplitudeFidelity { get; }

        public IChoiceProperty<TxMatrixSparsityType> TxMatrixSparsity
        {
            get { return _txMatrixSparsity; }
        }

        public FilterInfo Filter
        {
            get { return _businessGroup.FullMatrixCaptureSettings.Filter; }
            set { _businessGroup.FullMatrixCaptureSettings.Filter = value; }
        }

        public IReadOnlyList<FilterInfo> AvailableFilters
        {
            get { return _businessGroup.FullMatrixCaptureSettings.AvailableFilters; }
        }

        /// <summary>
        /// True in the Setup state; OnStateChanged updates the state but raises a read-only
        /// notification only for the wave sets.
        /// </summary>
        public bool IsFilterReadOnly
        {
            get { return _currentState == State.Setup; }
        }

        /// <summary>
        /// The business zone itself; ComputationZone is the wrapper built over it in the
        /// constructor.
        /// </summary>
        public ITotalFocusingMethodComputationZone SourceComputationZone
        {
            get { return _businessGroup.ComputationZone; }
        }

        public IReadOnlyList<IBoxGate> Gates
        {
            get { return _businessGroup.Gates; }
        }

        public IBoxGate GateA
        {
            get { return _businessGroup.GateA; }
        }

        public IBoxGate GateB
        {
            get { return _businessGroup.GateB; }
        }

        public IUncalibratedArea UncalibratedArea
        {
            get { return _businessGroup.UncalibratedArea; }
        }

        public IVsaFiringLaw VsaFiringLaw
        {
            get { return _businessGroup.VsaFiringLaw; }
        }

        public MatrixCaptureType MatrixCaptureType
        {
            get { return _businessGroup.MatrixCaptureType; }
        }

        public bool UseMaterialAttenuationCoefficientsForAim
        {
            get { return _businessGroup.UseMaterialAttenuationCoefficientsForAim; }
            set { _businessGroup.UseMaterialAttenuationCoefficientsForAim = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: _businessGroup and _disposables must be set before the Create* helpers,
        /// which read the first and add to the second, and InitializeTypeWaveSets must run before
        /// CreateWaveSets, which binds to the choice value it produces.
        /// </summary>
        public TfmFormation(ITotalFocusingMethodContextGroup businessGroup,
            IBusinessPipelineConfigurator businessPipelineConfigurator, IInternalProbe probe, IPlaybackCommandManager playbackCommandManager)
        {
            // Step choices shared by the six element index properties.
            var indexIncrement = new List<int> {1, 5, 10};
            _businessGroup = businessGroup;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _probe = probe;
            _disposables = new DisposableComposite();
            Columns = CreateColumnCollection();
            ComputationZone = CreateComputationZone();
            _aim = new Aim(businessGroup.Aim);
            ScattererAngle = CreateScattererAngle();
            InspectionTechnique = CreateInspectionTechnique();
            _pulserFrequencyAvailability = new PulserFrequencyAvailability(businessGroup.GroupTechnology, probe);
            // Built read-only; UpdatePulserFrequencyAvailability right after sets the real
            // read-only state from the availability object.
            _pulserFrequency = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, ".ctor")
                                                .SetReadonly()
                                                .SetSourceValue(_businessGroup.FullMatrixCaptureSettings.PulserFrequency)
                                                .SetIncrementPreDefined(1)
                                                .SetUnit(UnitType.Megahertz)
                                                .SetDecimalDigits(2)
                                                .BuildResult($"{PulserFrequency}_Property");
            ((PresenterProperty) _pulserFrequency).UpdateDebugInformation(GetType().FullName, ".ctor");
            // Selects the 1 step as the active increment among the predefined ones.
            _pulserFrequency.IncrementsChoice.Value = 1;
            // Must run after _pulserFrequency is built because it writes its IsReadOnly; the
            // subscription below keeps it current afterwards.
            UpdatePulserFrequencyAvailability();
            _pulserFrequencyAvailability.IsPulserFrequencyAvailable.ValueChanged += IsPulserFrequencyAvailableOnValueChanged;
            CreatePulseWidth(out _pulseWidth);
            AutomaticPulseWidth = CreateAutomaticPulseWidth();
            // Both results are out arguments that refer to the fields themselves, so inside
            // InitializeTypeWaveSets _waveTypeSetsList is already assigned when it is checked.
            InitializeTypeWaveSets(out _waveTypeSetsValue, out _waveTypeSetsList);
            WaveSets = CreateWaveSets();
            NumberOfPointsPerLongitudinalWavelength = CreateNumberOfPointsPerLongitudinalWavelength();
            NumberOfPointsPerTransverseWavelength = CreateNumberOfPointsPerTransverseWavelength();
            AmplitudeFidelity = CreateAmplitudeFidelity();
            InitializeTxMatrixSparsity(out _txMatrixSparsity);
            // Element index properties bound to the business group's values; none is added to
            // _disposables, so each is disposed directly in Dispose.
            _firstPulser = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(null, ".ctor")
                                              .SetSourceValue(businessGroup.FirstPulser)
                                              .SetIncrementPreDefined(indexIncrement)
                                              .BuildResult("FirstPulserElement_Group" + businessGroup.ID);
            ((PresenterProperty) _firstPulser).UpdateDebugInformation(GetType().FullName, ".ctor");
            _pulserAperture = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(null, ".ctor")
                                                 .SetSourceValue(businessGroup.PulserAperture)
                                                 .SetIncrementPreDefined(indexIncrement)
                                                 .BuildResult("PulserElementAperture_Group" + businessGroup.ID);
            ((PresenterProperty) _pulserAperture).UpdateDebugInformation(GetType().FullName, ".ctor");
            _firstReceiver = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(null, ".ctor")
                                                .SetSourceValue(businessGroup.FirstReceiver)
                                                .SetIncrementPreDefined(indexIncrement)
                                                .BuildResult("FirstPulserElement_Group" + businessGroup.ID);
            ((PresenterProperty) _firstReceiver).UpdateDebugInformation(GetType().FullName, ".ctor");
            _receiverAperture = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(null, ".ctor")
                                                   .SetSourceValue(businessGroup.ReceiverAperture)
                                                   .SetIncrementPreDefined(indexIncrement)
                                                   .BuildResult("ReceiverElementAperture_Group" + businessGroup.ID);
            ((PresenterProperty) _receiverAperture).UpdateDebugInformation(GetType().FullName, ".ctor");
            
            // The last element properties are read-only; their values come only from the business
            // group.
            _lastPulser  = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(null, ".ctor")
                                             .SetSourceValue(businessGroup.LastPulser)
                                             .SetIncrementPreDefined(indexIncrement)
                                             .SetReadonly()
                                             .BuildResult("LastElementPulser_Group" + businessGroup.ID);
            ((PresenterProperty) _lastPulser).UpdateDebugInformation(GetType().FullName, ".ctor");
            _lastReceiver = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(null, ".ctor")
                                               .SetSourceValue(businessGroup.LastReceiver)
                                               .SetIncrementPreDefined(indexIncrement)
                                               .SetReadonly()
                                               .BuildResult("LastElementReceiver_Group" + businessGroup.ID);
            ((PresenterProperty) _lastReceiver).UpdateDebugInformation(GetType().FullName, ".ctor");
            // Gate playback is tied to this group's ID and gates and is disposed together with the
            // formation.
            _boxGatesDataPlayback = new BoxGatesDataPlayback((int)businessGroup.ID, businessGroup.Gates, playbackCommandManager);
            // Registered last so no handler runs before the properties it updates exist.
            RegisterBusinessEvents();
        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Stores the state and tells bindings to re-query whether the wave set choice is
        /// read-only, since that check reads _currentState on demand.
        /// </summary>
        internal void OnStateChanged(State state)
        {
            _currentState = state;
            _waveTypeSetsValue.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Throws on a null position; only the first call creates the column observer, so positions
        /// passed later are not used.
        /// </summary>
        internal void SetIndexPosition(Position.Position indexPosition)
        {
            indexPosition.ThrowIfNull();
            InitializeTfmColumnObserver(indexPosition);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Assigns through the out parameter, which refers to _txMatrixSparsity; it is not added to
        /// _disposables but disposed directly in Dispose, and
        /// OnFullMatrixCaptureSettingsValueChanged rebinds its choice value.
        /// </summary>
        private void InitializeTxMatrixSparsity(out ChoiceProperty<TxMatrixSparsityType> txMatrixSparsity)
        {
            txMatrixSparsity = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<TxMatrixSparsityType>(null, nameof(InitializeTxMatrixSparsity))
                                                  .SetSourceValue(_businessGroup.FullMatrixCaptureSettings.TxMatrixSparsity)
                                                  .BuildResult("TxMatrixSparsity_Property");
            ((PresenterProperty) txMatrixSparsity).UpdateDebugInformation(GetType().FullName, nameof(InitializeTxMatrixSparsity));
        }

        /// <summary>
        /// Read-only display of the business amplitude fidelity.
        /// </summary>
        private INumericProperty<double> CreateAmplitudeFidelity()
        {
            var property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(CreateAmplitudeFidelity))
                                              .SetReadonly()
                                              .SetSourceValue(_businessGroup.AmplitudeFidelity)
                                              .BuildResult($"{AmplitudeFidelity}_Property");
            ((PresenterProperty)property).UpdateDebugInformation(GetType().FullName, nameof(CreateAmplitudeFidelity));
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Exposes _waveTypeSetsValue as a property; its read-only state follows the choice value's
        /// delegate, so it is editable only in Calibration.
        /// </summary>
        private IChoiceProperty<WaveTypeSets> CreateWaveSets()
        {
            var property = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<WaveTypeSets>(null, nameof(CreateWaveSets))
                                              .SetSourceValue(_waveTypeSetsValue)
                                              .BuildResult();
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Editable property over the business scatterer angle, with a step of 1 and one decimal
        /// digit.
        /// </summary>
        private INumericProperty<double> CreateScattererAngle()
        {
            var property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(CreateScattererAngle))
                                              .SetReadonly(false)
                                              .SetSourceValue(_businessGroup.ScattererAngle)
                                              .SetIncrementPreDefined(1)
                                              .SetDecimalDigits(1)
                                              .BuildResult($"{ScattererAngle}_Property");
            ((PresenterProperty) property).UpdateDebugInformation(GetType().FullName, nameof(CreateScattererAngle));
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Not bound to a business value directly: reads and writes go through GetAutomaticPulser
        /// and SetAutomaticPulser, which map the flag onto the business PulseWidthType.
        /// </summary>
        private IValueProperty<bool> CreateAutomaticPulseWidth()
        {
            var property = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, nameof(CreateAutomaticPulseWidth))
                                              .SetValue(new DelegatedValueAccessor<bool>(GetAutomaticPulser, SetAutomaticPulser))
                                              .BuildResult("AutomaticPulseWidth_Property");
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Read-only property with a 2.5 step, which is also selected as the active increment.
        /// </summary>
        private void CreatePulseWidth(out NumericProperty<double> pulseWidth)
        {
            pulseWidth = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(CreatePulseWidth))
                                                .SetReadonly()
                                                .SetSourceValue(_businessGroup.FullMatrixCaptureSettings.PulseWidth)
                                                .SetIncrementPreDefined(2.5)
                                                .BuildResult($"{PulseWidth}_Property");
            ((PresenterProperty) pulseWidth).UpdateDebugInformation(GetType().FullName, nameof(CreatePulseWidth));
            pulseWidth.IncrementsChoice.Value = 2.5;
        }

        /// <summary>
        /// Offers only PulseEcho and Tandem; the local choice value starts from the business
        /// technique but is not bound to it, so UpdateInspectionTechnique writes both.
        /// </summary>
        private IChoiceProperty<InspectionTechnique> CreateInspectionTechnique()
        {
            var availableInspectionTechnique = new List<InspectionTechnique>
            {
                Inspection.InspectionTechnique.PulseEcho,
                Inspection.InspectionTechnique.Tandem
            };
            var choiceValueInspection = new ChoiceValueBuilder<InspectionTechnique>(nameof(CreateInspectionTechnique))
            {
                NotificationLock = new NotificationLock()
            }
                                       .SetValue(_businessGroup.InspectionTechnique)
                                       .SetAvailableItemsLocal(availableInspectionTechnique)
                                       .BuildResult();
            var property = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<InspectionTechnique>(DiagnosticSingleton.HandlePropertyLogging, nameof(CreateInspectionTechnique))
                                              .SetSourceValue(choiceValueInspection)
                                              .BuildResult("InspectionTechnique_Property");
            ((PresenterProperty) property).UpdateDebugInformation(GetType().FullName, nameof(CreateInspectionTechnique));
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Wraps the business computation zone read through SourceComputationZone, so
        /// _businessGroup must already be set.
        /// </summary>
        private ComputationZone CreateComputationZone()
        {
            var computationZone = new ComputationZone(SourceComputationZone);
            _disposables.Add(computationZone);
            return computationZone;
        }

        /// <summary>
        /// Built over the business context collection; CurrentContext uses the observer's column
        /// index into the same business group.
        /// </summary>
        private ColumnCollection CreateColumnCollection()
        {
            var columns = new ColumnCollection(_businessGroup.ContextCollection);
            _disposables.Add(columns);
            return columns;
        }

        private INumericProperty<double> CreateNumberOfPointsPerLongitudinalWavelength()
        {
            var property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateNumberOfPointsPerLongitudinalWavelength))
                                              .SetSourceValue(_businessGroup.NumberOfPointsPerLongitudinalWavelength)
                                              .SetUnit(UnitType.None)
                                              .SetIncrementPreDefined(0.1)
                                              .SetReadonly()
                                              .SetDecimalDigits(1)
                                              .BuildResult();

            _disposables.Add(property);
            return property;
        }

        private INumericProperty<double> CreateNumberOfPointsPerTransverseWavelength()
        {
            var property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateNumberOfPointsPerTransverseWavelength))
                                              .SetSourceValue(_businessGroup.NumberOfPointsPerTransverseWavelength)
                                              .SetUnit(UnitType.None)
                                              .SetIncrementPreDefined(0.1)
                                              .SetReadonly()
                                              .SetDecimalDigits(1)
                                              .BuildResult();

            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Reads the current wave sets from the business group, computes the allowed list for the
        /// current technique and rejects a mismatch: a current set of TT when the allowed list is
        /// only LL throws InvalidOperationException during construction.
        /// </summary>
        private void InitializeTypeWaveSets(out ChoiceValue<WaveTypeSets> choiceValue, out LocalObservableList<WaveTypeSets> waveTypeSetsList)
        {
            var inspectionTechnique = _businessGroup.InspectionTechnique;
            _waveTypeSets = GetWaveTypeSetsFromBusiness(_businessGroup.WaveTypesInTransmission, _businessGroup.WaveTypesInReception);
            var waveTypeSets = GetWaveTypeSets(inspectionTechnique);
            waveTypeSetsList = new LocalObservableList<WaveTypeSets>(waveTypeSets);

            // The field was assigned through the out argument just above.
            if (!_waveTypeSetsList.Contains(_waveTypeSets))
            {
                throw new InvalidOperationException($"Unsupported wave type ({_waveTypeSets}) for this inspection type ({inspectionTechnique}).");
            }

            // Built over the external list so later Swap calls change its items; the value
            // delegates read and write _waveTypeSets and the read-only check is evaluated from
            // _currentState each time it is asked.
            choiceValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<WaveTypeSets>(null, nameof(InitializeTypeWaveSets))
                                          .SetAvailableItemsExternal(_waveTypeSetsList)
                                          .SetValue(() => _waveTypeSets, value => _waveTypeSets = value)
                                          .SetReadOnly(() => _currentState != State.Calibration)
                                          .BuildResult();
        }

        /// <summary>
        /// Picks the allowed sets from four inputs. Example: pulse echo, a material with shear
        /// velocity, plane wave imaging off and a probe that is not dual phased array gives LL,
        /// LTT, TLL, TT; the same without shear velocity gives LL; a dual phased array probe gives
        /// LL in both cases. Tandem without shear velocity gives LL, LLL.
        /// </summary>
        private WaveTypeSets[] GetWaveTypeSets(InspectionTechnique inspectionTechnique)
        {
            // The material is read from the specimen part on each call, so a material change is
            // picked up by the next UpdateAvailableWaveTypeSets.
            var shearVelocity = _businessGroup.Specimen.GetPart().MaterialClass.HasShearVelocity.Value;
            var isDualPhasedArrayProbe = _probe.ProbeConfiguration.IsDualPhasedArray();
            switch (inspectionTechnique)
            {
                case Inspection.InspectionTechnique.PulseEcho:
                    // Plane wave imaging narrows only the pulse echo list; the tandem branch does
                    // not look at it.
                    var pwiMode = _businessGroup.FullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging;

                    if (shearVelocity)
                    {
                        var waveTypes = pwiMode ? PwiWaveSets : PulseEchoWaveSets;
                        // The dual phased array set takes precedence over the plane wave imaging
                        // choice.
                        return isDualPhasedArrayProbe ? DmaDlaPulseEchoWaveSets : waveTypes;
                    }
                    else
                    {
                        var waveTypes = pwiMode ? RemoveShear(PwiWaveSets) : RemoveShear(PulseEchoWaveSets);
                        return isDualPhasedArrayProbe ? RemoveShear(DmaDlaPulseEchoWaveSets) : waveTypes;
                    }

                case Inspection.InspectionTechnique.Tandem:
                    if (shearVelocity)
                    {
                        return isDualPhasedArrayProbe ? DmaDlaTandemWaveSets : TandemWaveSets;
                    }
                    else
                    {
                        return isDualPhasedArrayProbe ? RemoveShear(DmaDlaTandemWaveSets) : RemoveShear(TandemWaveSets);
                    }

                default:
                    throw new NotSupportedException($"Unsupported full matrix capture inspection technique: {inspectionTechnique}.");
            }
        }

        /// <summary>
        /// Returns a new array holding only the longitudinal-only sets, leaving the input array
        /// unchanged.
        /// </summary>
        private static WaveTypeSets[] RemoveShear(WaveTypeSets[] waveTypeSets)
        {
            return waveTypeSets.Where(HasOnlyLongitudinalMode).ToArray();
        }

        /// <summary>
        /// True only for LL, LLL and LLLL.
        /// </summary>
        private static bool HasOnlyLongitudinalMode(WaveTypeSets waveTypeSet)
        {
            switch (waveTypeSet)
            {
                case WaveTypeSets.LL:
                case WaveTypeSets.LLL:
                    return true;

                default:
                    return waveTypeSet == WaveTypeSets.LLLL;
            }
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Unsubscribes first so no business event reaches a partly disposed object, then releases
        /// what was built one by one and what sits in the composite. The column observer exists
        /// only if SetIndexPosition was called, hence the null check before detaching its handler.
        /// </summary>
        public void Dispose()
        {
            UnregisterBusinessEvents();
            _pulserFrequency.Dispose();
            _pulserFrequencyAvailability.IsPulserFrequencyAvailable.ValueChanged -= IsPulserFrequencyAvailableOnValueChanged;
            _pulserFrequencyAvailability.Dispose();
            _pulseWidth.Dispose();
            _txMatrixSparsity.Dispose();
            _waveTypeSetsValue.Dispose();
            _waveTypeSetsList.Dispose();
            _disposables.Clear();
            if (_tfmColumnObserver != null)
            {
                _tfmColumnObserver.ColumnChanged -= OnTfmColumnObserver_ColumnChanged;
                _tfmColumnObserver.Dispose();
            }
            // The updater is only dropped, not disposed.
            _canAutoAdjustGainUpdater = null;
            _firstPulser.Dispose();
            _pulserAperture.Dispose();
            _receiverAperture.Dispose();
            _firstReceiver.Dispose();
            _lastReceiver.Dispose();
            _lastPulser.Dispose();
            _aim.Dispose();
            _boxGatesDataPlayback.Dispose();
        }
        #endregion

        #region Interface Methods

        /// <summary>
        /// Update Inspection Technique - PE or Tandem
        /// </summary>
        public void UpdateInspectionTechnique(InspectionTechnique inspectionTechnique)
        {
            // Sets the local choice first, then the business group; the wave sets are then
            // recomputed for the technique the business group now reports, and the selection is
            // re-read from it.
            InspectionTechnique.Value = inspectionTechnique;
            _businessGroup.SetInspectionTechnique(InspectionTechnique.Value);
            var waveTypeSets = GetWaveTypeSets(_businessGroup.InspectionTechnique);
            // Replaces the contents in place so _waveTypeSetsValue keeps the same list instance.
            _waveTypeSetsList.Swap(waveTypeSets);
            _waveTypeSets = GetWaveTypeSetsFromBusiness(_businessGroup.WaveTypesInTransmission, _businessGroup.WaveTypesInReception);
            // Tells bindings to re-read the selection, which was written to the field directly
            // rather than through the choice value.
            _waveTypeSetsValue.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Update Wave Type Sets
        /// </summary>
        public void UpdateWaveTypeSets(WaveTypeSets waveSets)
        {
            // Writes the field directly, bypassing the choice value, so no value notification is
            // raised here; OnMatrixCaptureTypeChanged raises one after calling this.
            _waveTypeSets = waveSets;
            UpdateBusinessWaveTypeSets();
        }

        /// <summary>
        /// Splits the selected set into its transmission and reception parts with the shared
        /// converter and expands each into an array of wave types before pushing both to the
        /// business group.
        /// </summary>
        private void UpdateBusinessWaveTypeSets()
        {
            var waveTypesInTransmission = GetWaveTypesFromSet(ModelEnumsConverter.WaveTypeSetsConverter.Convert(_waveTypeSets).Item1);
            var waveTypesInReception = GetWaveTypesFromSet(ModelEnumsConverter.WaveTypeSetsConverter.Convert(_waveTypeSets).Item2);
            _businessGroup.SetWaveTypes(waveTypesInTransmission, waveTypesInReception);
        }

        /// <summary>
        /// Recomputes the allowed sets; when the content is equal nothing happens, otherwise the
        /// list is swapped and the current selection is pushed to the business group.
        /// </summary>
        public void UpdateAvailableWaveTypeSets()
        {
            var waveTypeSets = GetWaveTypeSets(_businessGroup.InspectionTechnique);

            if (!_waveTypeSetsList.ContentEquals(waveTypeSets))
            {
                _waveTypeSetsList.Swap(waveTypeSets);
                UpdateBusinessWaveTypeSets();
            }
        }

        /// <summary>
        /// Stored as given; CanAutoAdjust results go to it on column changes and gate A changes.
        /// </summary>
        public void SetTfmCanAutoAdjustGainUpdater(ITfmCanAutoAdjustGainUpdater updater)
        {
            _canAutoAdjustGainUpdater = updater;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the observer once and hands it to the business group as its current column
        /// updater, so both follow the same column.
        /// </summary>
        private void InitializeTfmColumnObserver(Position.Position indexPosition)
        {
            if (_tfmColumnObserver == null)
            {
                _tfmColumnObserver = new TfmAScanCurrentColumnObserver(ComputationZone, indexPosition);
                _businessGroup.CurrentColumnUpdater = _tfmColumnObserver;
                _tfmColumnObserver.ColumnChanged += OnTfmColumnObserver_ColumnChanged;
            }
        }

        /// <summary>
        /// Points this group's pipeline outputs at the new column, notifies listeners and
        /// re-evaluates auto-gain. Each output is looked up by data type and group ID and is
        /// changed only when ContainsKey finds it, since a group may have neither configured.
        /// </summary>
        private void OnTfmColumnObserver_ColumnChanged(object sender, ColumnChangedEventArgs e)
        {
            var id = _businessGroup.ID;
            if (_businessPipelineConfigurator.TotalFocusingMethodEndScanData.ContainsKey((uint)PipelineDataType.TfmAscanMaximumAmplitude, id))
            {
                _businessPipelineConfigurator.TotalFocusingMethodEndScanData[(uint)PipelineDataType.TfmAscanMaximumAmplitude, id]
                    .SetColumnSource((uint) e.ColumnIndex);
            }

            if (_businessPipelineConfigurator.BoxGateData.ContainsKey((uint)PipelineDataType.BoxGateTfmBeamMaxAmplitudeOfVisibleColumn, id))
            {
                _businessPipelineConfigurator.BoxGateData[(uint)PipelineDataType.BoxGateTfmBeamMaxAmplitudeOfVisibleColumn, id]
                    .SetContextSource((uint) e.ColumnIndex);
            }

            CurrentColumnIndexChanged?.Invoke();
            _canAutoAdjustGainUpdater?.UpdateCanAutoAdjustGain(CanAutoAdjustGainToReferenceAmplitudeInTfm());
        }

        /// <summary>
        /// MatrixCaptureTypeChanged here is this class's forwarding event, so the handler lands on
        /// the current capture settings object.
        /// </summary>
        private void RegisterBusinessEvents()
        {
            _businessGroup.FullMatrixCaptureSettingsChanged += OnFullMatrixCaptureSettingsValueChanged;
            _businessGroup.GateA.Changed += OnBoxGateAChanged;
            MatrixCaptureTypeChanged += OnMatrixCaptureTypeChanged;
        }

        private void UnregisterBusinessEvents()
        {
            _businessGroup.FullMatrixCaptureSettingsChanged -= OnFullMatrixCaptureSettingsValueChanged;
            _businessGroup.GateA.Changed -= OnBoxGateAChanged;
            MatrixCaptureTypeChanged -= OnMatrixCaptureTypeChanged;
        }

        /// <summary>
        /// Adjusts only for plane wave imaging. Example: pulse echo with TT selected swaps the list
        /// to LL, LTT and the selection to LL; pulse echo with LTT keeps both; tandem is switched
        /// to pulse echo, which recomputes the list through GetWaveTypeSets. The business group is
        /// notified in every case.
        /// </summary>
        private void OnMatrixCaptureTypeChanged()
        {
            if (_businessGroup.FullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                _businessGroup.Aim.NeedToRefresh = false;
                if (InspectionTechnique.Value == Inspection.InspectionTechnique.PulseEcho &&
                    !PwiWaveSets.Contains(_waveTypeSetsValue.Value))
                {
                    _waveTypeSetsList.Swap(PwiWaveSets);
                    UpdateWaveTypeSets(WaveTypeSets.LL);
                    _waveTypeSetsValue.NotifyValuePropertyChanged();
                }
                else if (InspectionTechnique.Value != Inspection.InspectionTechnique.PulseEcho)
                {
                    UpdateInspectionTechnique(Inspection.InspectionTechnique.PulseEcho);
                }
            }
            _businessGroup.OnMatrixCaptureTypeChanged();
        }

        /// <summary>
        /// Expands one transmission or reception part into wave types, one per leg; a part not
        /// listed here throws NotSupportedException.
        /// </summary>
        private static WaveType[] GetWaveTypesFromSet(WaveTypeSet waveTypeSet)
        {
            switch (waveTypeSet)
            {
                case WaveTypeSet.Longitudinal:
                    return new[] {WaveType.Longitudinal};
                case WaveTypeSet.Shear:
                    return new[] {WaveType.Shear};
                case WaveTypeSet.LongitudinalLongitudinal:
                    return new[] {WaveType.Longitudinal, WaveType.Longitudinal};
                case WaveTypeSet.LongitudinalShear:
                    return new [] {WaveType.Longitudinal, WaveType.Shear};
                case WaveTypeSet.ShearLongitudinal:
                    return new [] {WaveType.Shear, WaveType.Longitudinal};
                case WaveTypeSet.ShearShear:
                    return new [] {WaveType.Shear, WaveType.Shear};
                case WaveTypeSet.LongitudinalLongitudinalLongitudinal:
                    return new[] {WaveType.Longitudinal, WaveType.Longitudinal, WaveType.Longitudinal};
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// An empty reception list means reception uses the transmission part. Example:
        /// transmission [Longitudinal] with reception [] gives the pair (Longitudinal,
        /// Longitudinal), which the converter maps back to a single WaveTypeSets value.
        /// </summary>
        private static WaveTypeSets GetWaveTypeSetsFromBusiness(IReadOnlyList<WaveType> waveTypesInTransmission, IReadOnlyList<WaveType> waveTypesInReception)
        {
            var waveTypeSetInTransmission = GetWaveTypeSetFromBusiness(waveTypesInTransmission);
            var waveTypeSetInReception = waveTypesInReception.Count > 0 ? GetWaveTypeSetFromBusiness(waveTypesInReception): waveTypeSetInTransmission;
            var waveTypeSet = ModelEnumsConverter.WaveTypeSetsConverter.ConvertBack(Tuple.Create(waveTypeSetInTransmission, waveTypeSetInReception));
            return waveTypeSet;
        }

        /// <summary>
        /// Accepts one to three wave types; any other count, including zero, throws
        /// NotSupportedException, and the only accepted triple is three longitudinal waves.
        /// </summary>
        private static WaveTypeSet GetWaveTypeSetFromBusiness(IReadOnlyList<WaveType> waveTypes)
        {
            if (waveTypes.Count == 1)
            {
                var waveType = waveTypes[0];
                switch (waveType)
                {
                    case WaveType.Longitudinal:
                        return WaveTypeSet.Longitudinal;
                    case WaveType.Shear:
                        return WaveTypeSet.Shear;
                }
                throw new NotSupportedException($"Unsupported wave type {waveType}.");
            }

            if (waveTypes.Count == 2)
            {
                var firstWaveType = waveTypes[0];
                var secondWaveType = waveTypes[1];

                if (firstWaveType == WaveType.Longitudinal && secondWaveType == WaveType.Longitudinal)
                {
                    return WaveTypeSet.LongitudinalLongitudinal;
                }

                if (firstWaveType == WaveType.Longitudinal && secondWaveType == WaveType.Shear)
                {
                    return WaveTypeSet.LongitudinalShear;
                }

                if (firstWaveType == WaveType.Shear && secondWaveType == WaveType.Longitudinal)
                {
                    return WaveTypeSet.ShearLongitudinal;
                }

                if (firstWaveType == WaveType.Shear && secondWaveType == WaveType.Shear)
                {
                    return WaveTypeSet.ShearShear;
                }
                throw new NotSupportedException($"Unsupported wave types {firstWaveType}, {secondWaveType}.");

            }

            if (waveTypes.Count == 3)
            {
                var firstWaveType = waveTypes[0];
                var secondWaveType = waveTypes[1];
                var thirdWaveType = waveTypes[2];

                if (firstWaveType == WaveType.Longitudinal && secondWaveType == WaveType.Longitudinal && thirdWaveType == WaveType.Longitudinal)
                {
                    return WaveTypeSet.LongitudinalLongitudinalLongitudinal;
                }

                throw new NotSupportedException($"Unsupported wave types {firstWaveType}, {secondWaveType}, {thirdWaveType}.");
            }

            throw new NotSupportedException("Unsupported wave type list count.");
        }

        private void IsPulserFrequencyAvailableOnValueChanged(object sender, EventArgs eventArgs)
        {
            UpdatePulserFrequencyAvailability();
        }

        /// <summary>
        /// The pulser frequency is editable exactly when the availability object reports it
        /// available.
        /// </summary>
        private void UpdatePulserFrequencyAvailability()
        {
            _pulserFrequency.IsReadOnly = !_pulserFrequencyAvailability.IsPulserFrequencyAvailable.Value;
        }

        /// <summary>
        /// Returns true when the business pulse width type is Custom; SetAutomaticPulser maps true
        /// back to Custom and false to Auto, so a write followed by a read gives the same flag.
        /// </summary>
        private bool GetAutomaticPulser()
        {
            return _businessGroup.PulseWidthType.Value == PulseWidthType.Custom;
        }

        private void SetAutomaticPulser(bool value)
        {
            _businessGroup.PulseWidthType.Value = value ? PulseWidthType.Custom : PulseWidthType.Auto;
        }

        /// <summary>
        /// Rebinds the three properties to the current capture settings values, keeping each
        /// property's unit converter so the displayed units do not change.
        /// </summary>
        private void OnFullMatrixCaptureSettingsValueChanged()
        {
            _pulserFrequency.Swap(_businessGroup.FullMatrixCaptureSettings.PulserFrequency, _pulserFrequency.UnitConverter);
            _pulseWidth.Swap(_businessGroup.FullMatrixCaptureSettings.PulseWidth, _pulseWidth.UnitConverter);
            _txMatrixSparsity.ChoiceValue = _businessGroup.FullMatrixCaptureSettings.TxMatrixSparsity;
        }

        /// <summary>
        /// Needs a TFM mode other than Pci and a visible first gate.
        /// </summary>
        private bool CanAutoAdjustGainToReferenceAmplitudeInTfm()
        {
            return _businessGroup.TfmMode != TfmMode.Pci && IsTfmGateAVisible();
        }

        /// <summary>
        /// The first entry of Gates stands for gate A; an empty list yields false before any index
        /// access.
        /// </summary>
        private bool IsTfmGateAVisible()
        {
            return _businessGroup.Gates.Count > 0 && _businessGroup.Gates[0].Enabled && IsDataCursorInsideBoxGate(_businessGroup.Gates[0], CurrentIndexPosition);
        }

        /// <summary>
        /// Inclusive on both ends. Example: with IndexStart 10 and IndexEnd 20, a position of 20 is
        /// inside and 20.5 is not.
        /// </summary>
        private static bool IsDataCursorInsideBoxGate(IBoxGate boxGate, double currentIndexPosition)
        {
            return currentIndexPosition.IsGreaterThanOrEqual(boxGate.IndexStart) && currentIndexPosition.IsSmallerThanOrEqual(boxGate.IndexEnd);
        }

        /// <summary>
        /// A gate A change can move its range relative to the current index position or change
        /// whether it is enabled, so the flag is recomputed.
        /// </summary>
        private void OnBoxGateAChanged()
        {
            _canAutoAdjustGainUpdater?.UpdateCanAutoAdjustGain(CanAutoAdjustGainToReferenceAmplitudeInTfm());
        }
        #endregion
    }
}
