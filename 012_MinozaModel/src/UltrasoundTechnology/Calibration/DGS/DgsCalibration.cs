/*
 * Runs one DGS calibration session for the group that is current when the object is built. The
 * constructor wires an editor and tolerance properties to that group, configures the business
 * pipeline so that gate A position and amplitude envelopes are written into the calibration
 * acquisition controller, and applies a correction type that matches the reflector type. Later
 * calls read those envelopes or samples back to set gains to the reference amplitude
 * (AutoSetToReference) or to compute DGS curves (CalculateDgs), then to accept or reset the
 * result. The _isInitialized flag is shared state: it is set at the end of construction, gates
 * most public members, and is cleared by Leave, which also disposes the session.
 */
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Builders;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Reading;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;
using System.Collections.Generic;
using System.Linq;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;

namespace Minoza.Model.UltrasoundTechnology.Calibration.DGS
{
    /// <summary>
    /// Manage the presentation of DGS calibration
    /// </summary>
    internal sealed class DgsCalibration : IDgsCalibration, ILeavable
    {
        /// <summary>
        /// Readings handed to the calibration reading setter as its reading list; Leave later
        /// replaces them with an empty list.
        /// </summary>
        private static readonly ReadingType[] ReadingTypes =
        {
            Reading.ReadingType.SelectedAngle,
            Reading.ReadingType.CScanX,
            Reading.ReadingType.CScanY,
            Reading.ReadingType.CScanZ
        };

        /// <summary>
        /// Main context selector of the session. Its current context supplies the C-scan context
        /// source, the beam delay subtracted from echo positions, and the angle pushed into both
        /// unit converters. The public ContextSelector exposes it only while initialized.
        /// </summary>
        private readonly CalibrationContextSelector _contextSelector;
        private readonly IInternalGroups _internalGroups;
        private readonly IInternalGroup _targetGroup;
        private readonly ICalibrationAcquisitionController _calibrationAcquisitionController;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly ICalibrationReadingConfigurator _readingsConfigurator;
        private readonly CalibrationReadingSetter _calibrationReadingSetter;
        private readonly ConfigurationGatePositionsAccessor _configurationGatePositionsAccessor;
        private readonly IDisplaySettings _displaySettings;
        private readonly IPalettes _palettes;
        /// <summary>
        /// Context whose angle is closest to 0 degrees in the current selection. Its A-scan window
        /// backs AScanStart and AScanRange, is created last in the constructor and is disposed in
        /// Dispose.
        /// </summary>
        private readonly IContext _closestContext;
        private readonly IContextAscanWindow _closedContextAscanWindow;
        /// <summary>
        /// Set true near the end of the constructor and false in Leave. While false,
        /// ContextSelector, AmplitudeTolerance and Readings return null, EnsureInitialized throws,
        /// and gain changes no longer clear the envelope.
        /// </summary>
        private bool _isInitialized;

        private readonly bool _isPositionGateSynchroOnGateI;
        private readonly bool _isAScanSynchroOnGateI;
        /// <summary>
        /// Millimetre converter, built only when gate A exists, with the correction type taken from
        /// gate A's configuration at build time.
        /// </summary>
        private ModelUltrasoundUnitConverter _trueDepthToSoundPathConverter;
        /// <summary>
        /// Microsecond full-path converter linked to _ultrasoundCorrectionTypeValue. Its angle
        /// follows the selected context.
        /// </summary>
        private ModelUltrasoundUnitConverter _positionModelToBusinessConverter;
        private readonly IGate _gateA;

        /// <summary>
        /// Wraps the group's reference amplitude. Its availability is fixed from IsCalibrated as
        /// read at construction and does not follow later changes.
        /// </summary>
        private readonly NumericPropertyDecorator<double> _referenceAmplitude;
        /// <summary>
        /// Amplitude tolerance in percent, default 5. Its upper bound is computed once at
        /// construction by CalculateToleranceMaximum.
        /// </summary>
        private readonly BoundedValue<double> _amplitudeTolerance;
        private readonly NumericPropertyDecorator<double> _referenceAmplitudeTolerance;
        /// <summary>
        /// Backs the read-only IsAcceptCalibrationAvailable property. It becomes true after a
        /// successful CalculateDgs and false again after AcceptCalibration or Reset.
        /// </summary>
        private readonly ObservableValue<bool> _isAcceptCalibrationAvailableValue;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;

        /// <summary>
        /// Read-only choice value that pulls the group's current correction type, falling back to
        /// HalfPath, and drives the position converter.
        /// </summary>
        private readonly ChoiceValue<UltrasoundCorrectionType> _ultrasoundCorrectionTypeValue;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        /// <summary>
        /// The first and last selectors are pinned to the first and last contexts. Their selected
        /// IDs bound the inclusive context range used for multi-context envelopes, and their angles
        /// are passed to the layout.
        /// </summary>
        private readonly IContextSelector _firstContextSelector;
        private readonly IContextSelector _lastContextSelector;
        /// <summary>
        /// When true, ConfigurePipeline only adds gate synchronization, and Leave removes that
        /// entry again.
        /// </summary>
        private readonly bool _isAcquisitionPipelineConfigurator;
        /// <summary>
        /// Data identifiers registered on the single-context C-scan pipeline for gate A. The UT
        /// calculation and the UT auto-set read their samples through them.
        /// </summary>
        private readonly CScanDataIdentifier _dataIdPosition;
        private readonly CScanDataIdentifier _dataIdAmplitude;
        private readonly IInternalLayout _layoutDisplayed;
        /// <summary>
        /// Context selection handed to the layout. It is made read-only when the group is already
        /// calibrated at construction.
        /// </summary>
        private readonly CalibrationContextSelection _partialContextSelector;
        private readonly DgsEditor _dgsEditor;
        private readonly IInternalSpecimen _specimen;

        /// <inheritdoc/>
        public event LeavedEventHandler Leaved;

        /// <summary>
        /// Triggered when the signal is not in the tolerance zone
        /// </summary>
        public event Action InvalidSignalTolerance;

        /// <inheritdoc/>
        public IContextSelector ContextSelector => _isInitialized ? _contextSelector : null;

        /// <inheritdoc/>
        public INumericProperty<double> AScanStart => _closedContextAscanWindow.Start;

        /// <inheritdoc/>
        public INumericProperty<double> AScanRange => _closedContextAscanWindow.Range;

        /// <inheritdoc/>
        public INumericProperty<double> GeneralGain => _targetGroup.AmplitudeSettings.TotalGain;

        /// <inheritdoc/>
        public INumericProperty<double> WarningCurve1 => DgsEditor.WarningCurve1;
            
        /// <inheritdoc/>
        public INumericProperty<double> WarningCurve2 => DgsEditor.WarningCurve2;
            
        /// <inheritdoc/>
        public INumericProperty<double> WarningCurve3 => DgsEditor.WarningCurve3;
            
        /// <inheritdoc/>
        public INumericProperty<double> GateAStart { get; }

        /// <inheritdoc/>
        public INumericProperty<double> GateAWidth { get; }

        /// <inheritdoc/>
        public INumericProperty<double> GateAThreshold { get; }

        /// <inheritdoc/>
        public INumericProperty<double> ReferenceAmplitude => _targetGroup.AmplitudeSettings.ReferenceAmplitude;

        /// <inheritdoc/>
        public INumericProperty<double> AmplitudeTolerance => _isInitialized ? _referenceAmplitudeTolerance : null;

        /// <inheritdoc/>
        public IValueProperty<bool> IsCalibrated { get; }

        /// <inheritdoc/>
        public IValueProperty<bool> IsAcceptCalibrationAvailable { get; set; }

        /// <inheritdoc/>
        public IValueProperty<bool> IsModificationByContext { get; }

        /// <inheritdoc/>
        public uint SourceGroupId => _targetGroup.ID;

        /// <inheritdoc/>
        public string SourceGroupUserName => _targetGroup.UserName.Value;

        /// <inheritdoc/>
        public IObservableReadOnlyList<IReading> Readings => _isInitialized ? _readingsConfigurator.SelectedActiveReadings : null;

        /// <inheritdoc/>
        public ILayout LayoutDisplayed => _layoutDisplayed;

        /// <inheritdoc/>
        public IChoiceProperty<DistanceGainSizingReflectorType> ReflectorType => DgsEditor.ReflectorType;

        /// <inheritdoc/>
        public INumericProperty<double> ReflectorDiameter => DgsEditor.ReflectorDiameter;

        /// <inheritdoc/>
        public INumericProperty<double> CalibrationBlockAttenuation => DgsEditor.CalibrationBlockAttenuation;

        /// <inheritdoc/>
        public INumericProperty<double> DeltaVk => DgsEditor.DeltaVk;

        /// <inheritdoc/>
        public IChoiceProperty<int> SelectedAngle => DgsEditor.SelectedAngle;

        /// <inheritdoc/>
        public INumericProperty<double> RegistrationLevel => DgsEditor.RegistrationLevel;

        /// <inheritdoc/>
        public INumericProperty<double> DeltaVt => DgsEditor.DeltaVt;

        /// <inheritdoc/>
        public INumericProperty<double> SpecimenAttenuation => DgsEditor.SpecimenAttenuation;

        /// <inheritdoc/>
        public IDgsEditor DgsEditor => _dgsEditor;

        /// <summary>
        /// Forwarded from the editor, like the DGS parameter properties above.
        /// </summary>
        public bool IsProbeDual => DgsEditor.IsProbeDual;

        /// <summary>
        /// Intialize a new instance of <see cref="DgsCalibration"/>
        /// </summary>
        /// <param name="internalGroups">All the groups.</param>
        /// <param name="calibrationAcquisitionController">Used to create the envelope: to know the amplitude and the position.</param>
        /// <param name="businessPipelineConfigurator">Used to configure data collect processes: register the envelope acquisition process.</param>
        /// <param name="readingConfiguratorFactory">Configure each reading: TCG values (auto mode).</param>
        /// <param name="businessCalibration">Calibration agent.</param>
        /// <param name="displaySettings">Display settings (for the position inverse and percentage calculation).</param>
        /// <param name="palettes">Used to add a dedicated palette.</param>
        /// <param name="emptyCyclePublisher">Publish empty cycle if nav is start but acquisition is stop.</param>
        /// <param name="mergedAxisUpdater">Updater of merged axis.</param>
        /// <param name="isPositionGateSynchro">Is gateI the position gate synchonization ?</param>
        /// <param name="isAScanSynchro">Is gateI the A-scan synchonization ?</param>
        /// <param name="specimen">Specimen used to configure the layout background.</param>
        /// <param name="isNeedLayout">Is a layout has to be created.</param>
        /// <param name="isNeedUpdateGate">Is calibration is registered before applying any setting -> add gate to configuration and update gate a setting.</param>
        /// <param name="isAcquisitionPipelineConfigurator">Use a dedicated pipeline applicator, not acquisition.</param>
        /// <param name="isEditableContextSelector">The context selection is editable or not (even if group is a pa).</param>
        public DgsCalibration(
            IInternalGroups internalGroups,
            ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationReadingConfiguratorFactory readingConfiguratorFactory,
            ICalibrationService businessCalibration,
            IDisplaySettings displaySettings,
            IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher,
            IMergedAxisUpdater mergedAxisUpdater,
            bool isPositionGateSynchro, bool isAScanSynchro,
            IInternalSpecimen specimen,
            bool isNeedLayout = true,
            bool isNeedUpdateGate = true,
            bool isAcquisitionPipelineConfigurator = false,
            bool isEditableContextSelector = true)
        {
            // These three services are checked before any state is set. internalGroups is checked
            // when it is assigned.
            calibrationAcquisitionController.ThrowIfNull(nameof(calibrationAcquisitionController));
            businessPipelineConfigurator.ThrowIfNull(nameof(businessPipelineConfigurator));
            businessCalibration.ThrowIfNull(nameof(businessCalibration));

            _internalGroups = internalGroups ?? throw new ArgumentNullException(nameof(internalGroups));
            // Everything that follows acts on this group; a later change of current group does not
            // retarget the session.
            _targetGroup = _internalGroups.GetCurrentGroup();
            _calibrationAcquisitionController = calibrationAcquisitionController;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _displaySettings = displaySettings;
            _palettes = palettes;
            _emptyCyclePublisher = emptyCyclePublisher;
            _mergedAxisUpdater = mergedAxisUpdater;
            _isAcquisitionPipelineConfigurator = isAcquisitionPipelineConfigurator;
            _specimen = specimen;

            var targetGroup = _targetGroup.BusinessPhasedArrayConventionalGroup;

            _dgsEditor = new DgsEditor(businessCalibration, targetGroup, _targetGroup.CurveCompliance, false, State.Calibration);

            IsModificationByContext = _targetGroup.TimeCorrectedGainIsModificationByContext;

            // Accepting is unavailable until a DGS calculation succeeds.
            _isAcceptCalibrationAvailableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().Reset().SetValue(false).BuildResult("IsAcceptCalibrationAvailable_Value");
            IsAcceptCalibrationAvailable = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>().SetSourceValue(_isAcceptCalibrationAvailableValue).SetReadOnly(true).BuildResult("IsAcceptCalibrationAvailable_Property");

            // IsCalibrated is a read-only view of the business group's DGS calibrated state. The
            // availability overrides below use only its value at this moment.
            var calibrationStatesDistanceGainSizing = targetGroup.CalibrationState.DistanceGainSizingCalibrated;
            IsCalibrated = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>().SetSourceValue(calibrationStatesDistanceGainSizing).SetReadOnly(true).BuildResult(nameof(IsCalibrated));

            var sourceReferenceAmplitude = _targetGroup.AmplitudeSettings.ReferenceAmplitude;
            _referenceAmplitude = new NumericPropertyDecorator<double>(sourceReferenceAmplitude);
            _referenceAmplitude.OverrideAvailability(!IsCalibrated.Value);

            // Any total-gain value change clears the envelope once initialized, so the envelope
            // only holds samples taken at the current gain.
            _targetGroup.AmplitudeSettings.TotalGain.PropertyChanged += OnGainPropertyChanged;

            // The tolerance upper bound keeps reference plus or minus the tolerance inside the
            // reference amplitude limits. Example: reference 80 within 0..100 gives deltas 80 and
            // 20, so the range is 0..20, and the value starts at 5.
            _amplitudeTolerance = ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetUnitType(UnitType.Percent)
                .SetFullBoundary(0, CalculateToleranceMaximum())
                .SetFixedResolution(targetGroup.ReferenceAmplitude.Resolution)
                .SetValue(5)
                .BuildResult("AmplitudeTolerance_Value");

            // Exposes the tolerance as a percent property offering increments of 0.1, 1 and 10.
            // The decorator below sets its increment choice to 1.
            var sourceAmplitudeTolerance = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_amplitudeTolerance)
                .SetUnit(UnitType.Percent)
                .AddUnitParameters(UnitType.Percent, new[] {0.1, 1, 10}, 1, 0)
                .BuildResult("AmplitudeTolerance_GroupProperty");

            _referenceAmplitudeTolerance = new NumericPropertyDecorator<double>(sourceAmplitudeTolerance);
            _referenceAmplitudeTolerance.OverrideAvailability(!IsCalibrated.Value);
            _referenceAmplitudeTolerance.IncrementsChoice.Value = 1;

            // CanUpdateSource lets the caller decide whether selecting a context here may write
            // back to the group's own selector.
            _contextSelector = new CalibrationContextSelector(_targetGroup.FormationSettings.Contexts.Value.ContextSelector, _businessPipelineConfigurator, _targetGroup.ID, false)
                { CanUpdateSource = isEditableContextSelector };

            // Keeps the converter angles in step with the selected context.
            _contextSelector.SelectedContextID.PropertyChanged += OnSelectedContextIdPropertyChanged;

            _firstContextSelector = new CalibrationContextSelector(_targetGroup.FormationSettings.Contexts.Value.ContextSelector, businessPipelineConfigurator, _targetGroup.ID, false);
            _firstContextSelector.Contexts.SelectFirst();

            _lastContextSelector = new CalibrationContextSelector(_targetGroup.FormationSettings.Contexts.Value.ContextSelector, businessPipelineConfigurator, _targetGroup.ID, false);
            _lastContextSelector.Contexts.SelectLast();
      
            _partialContextSelector = new CalibrationContextSelection(_targetGroup.FormationSettings.Contexts.Value, businessPipelineConfigurator, _targetGroup.ID);
            _partialContextSelector.SetReadOnly(IsCalibrated.Value);
          
            // Gate handling happens only when requested. It takes the gate with ID 1 from the
            // current C-scan gate selector (First throws if there is none), resets its threshold,
            // registers it with a positions accessor tied to the acquisition data lock, switches
            // it to true depth, and exposes its start, width and threshold. Without it, _gateA and
            // the GateA properties stay null.
            if (isNeedUpdateGate)
            {
                var gates = _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector().AvailableValues;
                _gateA = gates.First(gate => gate.ID == 1);

                CalibrationUtils.SetThresholdToDefaultValue(_gateA.Threshold);

                _configurationGatePositionsAccessor = new ConfigurationGatePositionsAccessor(_calibrationAcquisitionController.DataLock);
                _configurationGatePositionsAccessor.AddGate(_gateA);

                _gateA.ConfigurationType.Value = GateConfigurationType.TrueDepth;
                GateAStart = _gateA.Start;
                GateAWidth = _gateA.Width;
                GateAThreshold = _gateA.Threshold;
            }

            // Single-context C-scan configurator for this group, the same entry that
            // ConfigurePipeline later fills with a context source and a data handler.
            var configurator = businessPipelineConfigurator.SingleContextCScanData[PipelineId.GateIEnvelopeCscanView, _targetGroup.ID];
            // The position is taken as the full-path time in seconds that the UT calculation
            // takes; it subtracts the beam delay from it.
            _dataIdPosition = configurator.RegisterPositionGate(GateID.A, _gateA.EventType.Value, UltrasoundCorrectionType.FullPath, AngleCorrectionType.None);
            // Amplitude is registered with gate A's current signal polarity. Changing the polarity
            // later does not update this registration.
            _dataIdAmplitude = configurator.RegisterAmplitudeGate(GateID.A, _gateA.SignalPolarity.Value);

            _isPositionGateSynchroOnGateI = isPositionGateSynchro;
            _isAScanSynchroOnGateI = isAScanSynchro;

            // Readings are optional. Without a factory, both reading members stay null and Leave
            // skips the reading reset through the null-conditional.
            if (readingConfiguratorFactory != null)
            {
                _readingsConfigurator = readingConfiguratorFactory.CreateCalibrationReadingConfigurator(_targetGroup);
                _calibrationReadingSetter = new CalibrationReadingSetter(_readingsConfigurator, new List<ReadingType>(ReadingTypes));
            }

            // Automatic mode: the amplitude envelope with maximum-amplitude context tracking is
            // registered in addition to the position envelope.
            ConfigurePipeline(false);

            // Reads the group's correction type each time it is evaluated, falling back to
            // HalfPath when that is null. It is read-only, so it changes only through the group.
            _ultrasoundCorrectionTypeValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<UltrasoundCorrectionType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(() => _targetGroup.UltrasoundCorrectionType?.Value ?? UltrasoundCorrectionType.HalfPath)
                .SetAvailableItemsExternal(new LocalObservableList<UltrasoundCorrectionType>(_targetGroup.UltrasoundCorrectionType.AvailableValues))
                .SetReadOnly(true)
                .BuildResult();

            // Must run after the correction value above exists, because the position converter is
            // linked to it.
            InitializeUnitConverter();

            // Aligns the group and gate 1 with the reflector type chosen in the editor;
            // ReflectorTypeChanged repeats this on each change.
            SetUltrasoundCorrectionType(GetAppropriateUltrasoundCorrectionType(ReflectorType.Value));

            // Set before CreateLayout because the layout receives AmplitudeTolerance, which
            // returns null until this flag is true.
            _isInitialized = true;

            _layoutDisplayed = isNeedLayout ? CreateLayout() : null;

            // Unsubscribed in Leave.
            ReflectorType.PropertyChanged += ReflectorTypeChanged;

            _closestContext = GetClosestContextToZeroDegree();
            _closedContextAscanWindow = _closestContext.CreateContextAscanWindow();
        }

        /// <summary>
        /// Reacts only to changes of the reflector type's Value, not to other notifications from
        /// the property.
        /// </summary>
        private void ReflectorTypeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ReflectorType.Value))
            {
                return;
            }

            SetUltrasoundCorrectionType(GetAppropriateUltrasoundCorrectionType(ReflectorType.Value));
        }

        private static UltrasoundCorrectionType GetAppropriateUltrasoundCorrectionType(
            Minoza.Model.UltrasoundTechnology.Sizing.Dgs.DistanceGainSizingReflectorType reflector)
        {
            // Backwall and FBH reflectors map to TrueDepth; any other reflector type maps to
            // HalfPath.
            return reflector is DistanceGainSizingReflectorType.Backwall or DistanceGainSizingReflectorType.FBH ? UltrasoundCorrectionType.TrueDepth : UltrasoundCorrectionType.HalfPath;
        }

        /// <summary>
        /// Gate synchronization is set up first. With a dedicated acquisition configurator the
        /// method stops there. Otherwise it registers a multi-context position envelope on gate A,
        /// points the single-context C-scan at the selected context and, in automatic mode, adds a
        /// multi-context amplitude envelope. Every handler writes into the acquisition controller.
        /// </summary>
        private void ConfigurePipeline(bool isManual)
        {
            AddGateSynchronizationPipelineConfigurationIfRequired();  

            if (_isAcquisitionPipelineConfigurator)
            {
                return;
            }

            // Inclusive range between the first and last selectors, for example IDs 2 to 5 gives
            // 2, 3, 4, 5.
            var contextIds = GetContextIds();

            // This key carries gate A's ID, so it is a separate entry from the amplitude envelope
            // keyed at 398 and cleared by ClearEnvelope.
            var gateIi = PipelineConfigurationKey.Create(
                PipelineId.MultiContextGateEnvelopeCscanView,
                _targetGroup.ID,
                (uint)GateID.A);

            // Records the depth position of gate A crossings across the context range. The
            // controller's second envelope is read back by GrabSecondEnvelope in the phased-array
            // calculation.
            var gateSingle = _businessPipelineConfigurator.MultiContextEnvelopeCScanData[gateIi];
            gateSingle.SetDataType(DataType.Position, EchoType.Depth);
            gateSingle.SetSourceGate(GateID.A);
            gateSingle.SetGateEventType(GateEventType.Crossing);
            gateSingle.SetContexts(contextIds);
            gateSingle.SetAScanSynchronization(_targetGroup.AScanSynchronization.Value);
            var dataAccessorSecond = gateSingle.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetSecondEnvelopeGroupDataAccessor(dataAccessorSecond);

            var configuratorCScan = _businessPipelineConfigurator.SingleContextCScanData[PipelineId.GateIEnvelopeCscanView, _targetGroup.ID];
            // The C-scan source follows the calibration selector's current context.
            configuratorCScan.SetContextSource(_contextSelector.Contexts.Value.ID);

            IGroupDataAccessor dataAccessor;

            if (isManual)
            {
                // Manual mode uses the group's own selected context as the normal context source,
                // not amplitude tracking.
                configuratorCScan.SetContextSourceNormal(_targetGroup.FormationSettings.Contexts.Value.ContextSelector.Contexts.Value.ID);
            }
            else
            {
                // Automatic mode tracks the context with the maximum gate A amplitude.
                configuratorCScan.SetAmplitudeContextTracking(GateID.A, SourceContextConfiguration.SourceCondition.Maximum);

                var gateI = PipelineConfigurationKey.Create(
                    PipelineId.MultiContextGateEnvelopeCscanView,
                    _targetGroup.ID);

                var configurator = _businessPipelineConfigurator.MultiContextEnvelopeCScanData[gateI];
                configurator.SetDataType(DataType.Amplitude, null);
                configurator.SetSourceGate(GateID.A);
                configurator.SetGateEventType(GateEventType.Crossing);
                configurator.SetContexts(contextIds);
                configurator.SetAScanSynchronization(_targetGroup.AScanSynchronization.Value);
              
                // The amplitude envelope becomes the controller's first envelope, read by
                // GrabEnvelope in the gain reset and the phased-array calculation.
                var dataAccessorMerged = configurator.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
                _calibrationAcquisitionController.SetFirstEnvelopeGroupDataAccessor(dataAccessorMerged);
            }

            // Registered in both modes after the mode-specific settings. This accessor feeds
            // GetCScanSample for the position and amplitude identifiers.
            dataAccessor = configuratorCScan.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);

            _calibrationAcquisitionController.SetCScanGroupDataAccessor(dataAccessor);
            _calibrationAcquisitionController.SetContextGroup(_targetGroup.BusinessPhasedArrayConventionalGroup);
        }

        /// <summary>
        /// Configure business group to reply on position/a-scan gate synchronization.
        /// </summary>
        private void AddGateSynchronizationPipelineConfigurationIfRequired()
        {
            if (!_isPositionGateSynchroOnGateI || _isAScanSynchroOnGateI)
            {
                return;
            }

            // With a dedicated configurator, the configuration may already be applied. The
            // read-only flags are cleared before editing and the configuration is applied again
            // afterwards. Otherwise the change waits for a later application.
            if (_isAcquisitionPipelineConfigurator)
            {
                _businessPipelineConfigurator.ClearReadOnlyFlags();
            }

            var configurator = _businessPipelineConfigurator.GateWindows[PipelineId.GateIEnvelopeCscanView, _targetGroup.ID];
            // Gate window swapped to gate A with no ultrasound position correction. Its cycle data
            // goes to the controller as gate synchronization data.
            configurator.SwapGateIds(new ushort[] { (ushort)GateID.A });
            configurator.SetUltrasoundCorrectionType(UltrasoundPositionCorrectionType.None);

            var dataAccessor = configurator.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetGateSynchronizationGroupDataAccessor(dataAccessor);

            if (_isAcquisitionPipelineConfigurator)
            {
                _businessPipelineConfigurator.ApplyConfiguration();
            }
        }

        /// <summary>
        /// Remove business group to reply on position/a-scan gate synchronization.
        /// </summary>
        private void RemoveGateSynchronizationPipelineConfiguration()
        {
            // Mirrors the add step. Flags are cleared and the configuration reapplied only if it
            // was already applied, around removing this group's gate window entry.
            var hasApplyConfiguration = _businessPipelineConfigurator.IsConfigurationApplied;
    
            if (hasApplyConfiguration)
            {
                _businessPipelineConfigurator.ClearReadOnlyFlags();
            }

            var entry = PipelineConfigurationKey.Create(
                PipelineId.GateIEnvelopeCscanView,
                _targetGroup.ID);

            _businessPipelineConfigurator.GateWindows.Remove(entry);

            if (hasApplyConfiguration)
            {
                _businessPipelineConfigurator.ApplyConfiguration();
            }
        }

        /// <summary>
        /// Calculate maximum acceptable value for tolerance amplitude.
        /// </summary>
        private double CalculateToleranceMaximum()
        {
            var referenceValue = _targetGroup.AmplitudeSettings.ReferenceAmplitude;

            var deltaLower = referenceValue.Value - referenceValue.Minimum;
            var deltaUpper = referenceValue.Maximum - referenceValue.Value;

            // Smallest distance from the current value to either limit. Example: value 30 in
            // 0..100 gives min(30, 70) = 30.
            return Math.Min(deltaLower, deltaUpper);
        }
     
        /// <summary>
        /// Gets UT correction type from gate A selected.
        /// </summary>
        private UltrasoundCorrectionType GetGateAUltrasoundCorrectionType()
        {
            // A null gate A yields TrueDepth, since only a SoundPath configuration maps to
            // HalfPath.
            return _gateA?.ConfigurationType.Value == GateConfigurationType.SoundPath
                ? UltrasoundCorrectionType.HalfPath
                : UltrasoundCorrectionType.TrueDepth;
        }

        /// <summary>
        /// Calculate unit converter
        /// </summary>
        private void InitializeUnitConverter()
        {
            // The initial angle comes from context 0. OnSelectedContextIdPropertyChanged later
            // replaces it with the selected context's angle.
            var refractedAngle = _targetGroup.BusinessPhasedArrayConventionalGroup.Contexts[0].BeamPositioning.RefractedAngle;
            var totalVelocity = _targetGroup.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity;

            // Reset to null so that, without gate A, the converter is absent and the angle update
            // and Dispose skip it.
            _trueDepthToSoundPathConverter = null;
            if (_gateA != null)
            {
                var correctionType = GetGateAUltrasoundCorrectionType();
                // The correction type is a one-time snapshot in a new observable value, so later
                // gate configuration changes do not reach this converter.
                var correctionTypeValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<UltrasoundCorrectionType>()
                    .SetValue(correctionType).BuildResult();

                _trueDepthToSoundPathConverter = new ModelUltrasoundUnitConverter(correctionTypeValue, totalVelocity, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, refractedAngle);
            }

            _positionModelToBusinessConverter = new ModelUltrasoundUnitConverter(_ultrasoundCorrectionTypeValue, totalVelocity, UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, refractedAngle);
        }

        private void OnGainPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes of the gain Value clear the envelope; other notifications are ignored.
            if (e.PropertyName != nameof(INumericProperty<double>.Value))
            {
                return;
            }

            if (_isInitialized)
            {
                ClearEnvelope();
            }
        }

        private void OnSelectedContextIdPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Handles every property notification of SelectedContextID without filtering by name
            // and copies the current context angle into both converters.
            _positionModelToBusinessConverter.UltrasoundUnitConverter.Angle = _contextSelector.CurrentContextAngle.Value;
            if (_trueDepthToSoundPathConverter != null)
            {
                _trueDepthToSoundPathConverter.UltrasoundUnitConverter.Angle = _contextSelector.CurrentContextAngle.Value;
            }
        }

        private IInternalLayout CreateLayout()
        {
            // Conventional UT uses the DGS UT disposition; other technologies use the automatic
            // TCG calibration disposition.
            var layoutRoot = SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.TcgAutomaticCalibration);
            var layoutRootForDgst = _targetGroup.GroupTechnology.Value == Technology.ConventionalUltrasound
                ? SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.DgsCalibrationUt)
                : layoutRoot;

            // The scan factory receives the partial context selection, the tolerance property, the
            // first and last context angles, the specimen and the position sync flag. Zooming is
            // disabled through a null zoom command.
            return LayoutBuilder.CreateLayout(
                new CalibrationScanConfigurationFactory(_partialContextSelector, _internalGroups.CurrentSelection, new List<INumericProperty<double>>(), null, AmplitudeTolerance, _displaySettings, null, _businessPipelineConfigurator, false, _palettes, _emptyCyclePublisher,
                    0, _firstContextSelector.CurrentContextAngle, _lastContextSelector.CurrentContextAngle,
                    _specimen, true, _isPositionGateSynchroOnGateI),
                _mergedAxisUpdater,
                _businessPipelineConfigurator,
                null,
                null,
                new NullZoomCommand(),
                () => false,
                null,
                null,
                layoutRootForDgst);
        }

        private void EnsureInitialized()
        {
            // Public operations call this so they throw InvalidOperationException once Leave has
            // run.
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }

        /// <summary>
        /// Keeps the group correction type and gate 1's configuration paired: TrueDepth with
        /// TrueDepth, and HalfPath with SoundPath. Gate 1 is looked up afresh each time, and First
        /// throws if it is missing.
        /// </summary>
        private void SetUltrasoundCorrectionType(UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            if (ultrasoundCorrectionType == UltrasoundCorrectionType.TrueDepth)
            {
                _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.TrueDepth;
                _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector().AvailableValues.First(gate => gate.ID == 1)
                    .ConfigurationType.Value = GateConfigurationType.TrueDepth;
            }
            else
            {
                _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.HalfPath;
                _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector().AvailableValues.First(gate => gate.ID == 1)
                    .ConfigurationType.Value = GateConfigurationType.SoundPath;

            }
        }

        private IContext GetClosestContextToZeroDegree()
        {
            // Angle target of 0 degrees, searched in the current selection rather than only the
            // target group.
            return ClosestToAngleContextHelper.FindClosestToAngleContext(_internalGroups.CurrentSelection.Value, 0);
        }

        /// <summary>
        /// Normalized gain offset of all contexts and set reference amplitude to to match target amplitude.
        /// </summary>
        public void AutoSetToReference()
        {
            // Conventional UT lets the controller set gain from the single gate A amplitude
            // sample. Phased array computes per-context gain offsets from the envelope. The
            // envelope is cleared in both cases because gains have changed.
            if (_targetGroup.GroupTechnology.Value == Technology.ConventionalUltrasound)
            {
                _calibrationAcquisitionController.SetToReference(_dataIdAmplitude);
            }
            else
            {
                SetAllContextsToReference();
            }

            ClearEnvelope();
        }

        private void SetAllContextsToReference()
        {
            // The amplitude envelope is read once, and each context's value is converted according
            // to the display percentage mode before computing its target gain.
            var amplitudeEnvelope = _calibrationAcquisitionController.GrabEnvelope();
            var referenceAmplitude = _targetGroup.AmplitudeSettings.ReferenceAmplitude.Value;

            // Compute what the gain should be to reach target amplitude
            var newGains = _targetGroup.InternalContexts.Select(context =>
                {
                    var percentConverter = new PercentageModeUnitConverter(() => _displaySettings.PercentageMode.Value);
                    double currentGain = percentConverter.Convert(amplitudeEnvelope[new CScanDataIdentifier(context.ID)].Value);
                    return Decibel.CalculateNewGainToTargetAmplitude(context.GainOffset, currentGain, referenceAmplitude);
                }).ToArray();

            // Normalize from zero. This guaranties an equivalent behavior of manual calibration VS auto calibration.
            // The transmission gain is automatically update by the manual calibration when gain offset is updated and overflow the total gain
            var delta = NormalizeFromZero(newGains);

            // Configure the total gain (which has been normalize from zero) to match the max gain. Minimize overflow.
            var totalGain = _targetGroup.AmplitudeSettings.TotalGain;
            var newTotalGain = totalGain.Value + delta;
            // All or nothing: the total gain and offsets are written only if the new total gain
            // and every normalized offset lie within their limits. Otherwise the method returns
            // with nothing changed and no signal.
            if (IsInRange(newTotalGain, totalGain.Minimum, totalGain.Maximum) && _targetGroup.InternalContexts.Zip(newGains, (context, gain) => IsInRange(gain, context.GainOffsetMinimum, context.GainOffsetMaximum)).All(b => b))
            {
                totalGain.Value = newTotalGain;

                // Then apply gain normalization to every context
                foreach (var context in _targetGroup.InternalContexts)
                {
                    // Each context's ID is used as its index into newGains, which was filled in
                    // InternalContexts order.
                    context.GainOffset = newGains[context.ID];
                }
            }
        }

        private static double NormalizeFromZero(double[] values)
        {
            // Min throws InvalidOperationException on an empty array, so this needs at least one
            // context.
            var min = values.Min();

            for (uint idContext = 0; idContext < values.Length; idContext++)
            {
                values[idContext] -= min;
            }

            return min;
        }

        private static bool IsInRange(double x, double min, double max)
        {
            // Both bounds are inclusive.
            return x.IsGreaterThanOrEqual(min) && x.IsSmallerThanOrEqual(max);
        }

        /// <summary>
        /// Amplification and calibration setting completion
        /// </summary>
        public void AcceptCalibration()
        {
            EnsureInitialized();

            // The editor finalizes the calibration, and accepting stays unavailable until the next
            // successful CalculateDgs.
            _dgsEditor.AcceptCalibration();
            _isAcceptCalibrationAvailableValue.Value = false;
        }

        /// <summary>
        /// Calculate DGS calibration curves
        /// </summary>
        public void CalculateDgs(double? echoPosition = null, double? echoAmplitude = null)
        {
            // Only a successful calculation turns the reference gain on and enables accepting; a
            // failure leaves both untouched.
            if (InternalCalculateDgs(echoPosition, echoAmplitude))
            {
                _targetGroup.InternalAmplitudeSettings.SetIsReferenceGainActivated(true);
                _isAcceptCalibrationAvailableValue.Value = true;
            }
        }

        /// <summary>
        /// Calculate DGS calibration curves
        /// </summary>
        private bool InternalCalculateDgs(double? echoPosition = null, double? echoAmplitude = null)
        {
            if (_targetGroup.GroupTechnology.Value == Technology.ConventionalUltrasound)
            {
                return CalculateDgsUt(echoPosition, echoAmplitude);
            }
            else
            {
                return CalculateDgsPhasedArray();
            }
        }

        private bool CalculateDgsPhasedArray()
        {
            // Both envelopes are read once for all contexts. The loop stops at the first context
            // the editor rejects, leaving earlier contexts already computed and skipping
            // UpdateSscanFactors.
            var envelope = _calibrationAcquisitionController.GrabEnvelope();
            var envelopeSecond = _calibrationAcquisitionController.GrabSecondEnvelope();

            foreach (var context in _targetGroup.InternalContexts)
            {
                var indexer = new CScanDataIdentifier(context.ID);
                var converter = new PercentageModeUnitConverter(() => _displaySettings.PercentageMode.Value);
                
                // The beam delay is converted from microseconds, as BusinessCore keeps it, to the
                // envelope's seconds and subtracted, so the echo position is measured from the
                // probe exit. Note that the delay comes from the selected context, not from each
                // context.
                var echoPosition = envelopeSecond[indexer].Value - _contextSelector.Contexts.Value.BeamDelay.Convert(UnitType.Microsecond, UnitType.Second);
                // Amplitude is converted according to the percentage mode. No tolerance check is
                // made on this path.
                var echoAmplitude = converter.Convert(envelope[indexer].Value);
                if (!DgsEditor.CalculateDgs(context.ID, echoPosition, echoAmplitude))
                {
                    return false;
                }
            }

            // Runs only after every context has been computed.
            _dgsEditor.UpdateSscanFactors();

            return true;
        }

        private bool CalculateDgsUt(double? echoPosition, double? echoAmplitude)
        {
            var input = new DistanceGainSizingInput();

            // A caller-supplied position is used unchanged; only a sampled position has the beam
            // delay removed.
            if (echoPosition.HasValue)
            {
                input.EchoFullPathPositionInSecond = echoPosition.Value;
            }
            else
            {
                var beamDelay = _contextSelector.Contexts.Value.BeamDelay.Convert(UnitType.Microsecond, UnitType.Second);
                // Sampled from the gate A position identifier registered in the constructor; the
                // result is in seconds, like the converted beam delay.
                var position = _calibrationAcquisitionController.GetCScanSample(_dataIdPosition).Value;
                
                input.EchoFullPathPositionInSecond = position - beamDelay;
            }

            // A caller-supplied amplitude is taken as a percent without conversion; a sampled one
            // goes through the percentage-mode converter.
            if (echoAmplitude.HasValue)
            {
                input.EchoAmplitudeInPercent = echoAmplitude.Value;
            }
            else
            {
                var converter = new PercentageModeUnitConverter(() => _displaySettings.PercentageMode.Value);
                var amplitude = _calibrationAcquisitionController.GetCScanSample(_dataIdAmplitude).Value;

                input.EchoAmplitudeInPercent = converter.Convert(amplitude);
            }

            // Out-of-tolerance echoes raise InvalidSignalTolerance and stop the calculation with
            // no curve change.
            if (!ValidateIsSignalInToleranceZone(input.EchoAmplitudeInPercent))
            {
                InvalidSignalTolerance?.Invoke();
                return false;
            }

            // The curves are computed for the currently selected context only.
            return DgsEditor.CalculateDgs(_contextSelector.Contexts.Value.ID, input.EchoFullPathPositionInSecond, input.EchoAmplitudeInPercent);
        }

        private bool ValidateIsSignalInToleranceZone(double echoAmplitudeInPercent)
        {
            // The window is centred on the reference with total width equal to the tolerance.
            // Example: reference 80 and tolerance 5 accept 77.5 to 82.5 inclusive.
            var minAmplitude = ReferenceAmplitude.Value - AmplitudeTolerance.Value / 2;
            var maxAmplitude = ReferenceAmplitude.Value + AmplitudeTolerance.Value / 2;

            return echoAmplitudeInPercent >= minAmplitude && echoAmplitudeInPercent <= maxAmplitude;
        }

        /// <summary>
        ///  Exit from DSG calibration state.
        /// </summary>
        public void LeaveCalibrationState()
        {
            // Same path as Leave, so the instance is disposed afterwards.
            Leave();
        }

        /// <summary>
        /// Clean last envelope.
        /// </summary>
        public void ClearEnvelope()
        {
            EnsureInitialized();

            var singleConfigurators = _businessPipelineConfigurator.SingleContextAScan;
            // Each entry is cleared only if it exists, so configurations that never registered it
            // are skipped. The multi-context key has no gate ID, matching the amplitude envelope.
            if (singleConfigurators.ContainsKey(PipelineId.SecondPass, _targetGroup.ID))
            {
                singleConfigurators[PipelineId.SecondPass, _targetGroup.ID].ClearEnvelope();
            }

            var multiConfigurators = _businessPipelineConfigurator.MultiContextEnvelopeCScanData;
            if (multiConfigurators.ContainsKey(PipelineId.MultiContextGateEnvelopeCscanView, _targetGroup.ID))
            {
                multiConfigurators[PipelineId.MultiContextGateEnvelopeCscanView, _targetGroup.ID].ClearEnvelope();
            }
        }

        /// <summary>
        /// Reset DGS calibration
        /// </summary>
        public void Reset()
        {
            EnsureInitialized();

            // Accepting is disabled first, so it cannot be used against a calibration that is
            // being cleared.
            _isAcceptCalibrationAvailableValue.Value = false;

            // Clears both the business group and the group calibration states; with the reference
            // gain turned off, IsCalibrated drops. The reference gain stays on while a calibrated
            // DAC locks it, as the TCG reset leaves it.
            _targetGroup.BusinessPhasedArrayConventionalGroup.ClearDistanceGainSizingCalibration();
            _targetGroup.CalibrationStates.ClearDistanceGainSizingCalibration();
            if (!_targetGroup.AmplitudeSettings.IsReferenceGainActivated.IsReadOnly)
            {
                _targetGroup.AmplitudeSettings.IsReferenceGainActivated.Value = false;
            }

            // The envelope and the editor's calibration are cleared after the states, so a new
            // calculation starts from fresh data.
            ClearEnvelope();

            DgsEditor.ResetCalibration();
        }

        /// <summary>
        /// Leave DGS calibration
        /// </summary>
        public void Leave()
        {
            EnsureInitialized();

            // An unaccepted session is reset while still initialized, since Reset itself calls
            // EnsureInitialized.
            if (IsCalibrated.Value == false)
            {
                Reset();
            }

            // Only a dedicated configurator added the gate window entry, so only then is it
            // removed.
            if (_isAcquisitionPipelineConfigurator)
            {
                RemoveGateSynchronizationPipelineConfiguration();
            }

            // Listeners are notified before the layout is deactivated, the readings cleared and
            // the flag dropped. After this, guarded members return null or throw.
            Leaved?.Invoke();
            _layoutDisplayed?.Deactivate();
            _calibrationReadingSetter?.SetCurrentReadings(new List<ReadingType>());
            _isInitialized = false;
            ReflectorType.PropertyChanged -= ReflectorTypeChanged;

            // Leave ends with Dispose, so the object is not reusable.
            Dispose();
        }

        private IReadOnlyList<uint> GetContextIds()
        {
            var firstContextSelected = _firstContextSelector.SelectedContextID.Value;
            var lastContextSelected = _lastContextSelector.SelectedContextID.Value;

            // When the last ID is below the first, Math.Max turns the count into 0 and the list is
            // empty.
            return Enumerable.Range(firstContextSelected, Math.Max(0, lastContextSelected - firstContextSelected + 1)).Select(i => (uint)i).ToList();
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Null-conditionals cover members that optional constructor arguments can leave null,
            // such as the gate accessor, the readings configurator, the true-depth converter and
            // the layout.
            _referenceAmplitudeTolerance?.Dispose();
            _referenceAmplitude?.Dispose();
            _configurationGatePositionsAccessor?.Dispose();
            _readingsConfigurator?.Dispose();
            _positionModelToBusinessConverter?.Dispose();
            _trueDepthToSoundPathConverter?.Dispose();
            DgsEditor?.Dispose();
            _contextSelector?.Dispose();
            _amplitudeTolerance?.Dispose();
            _layoutDisplayed?.Dispose();
            _closedContextAscanWindow.Dispose();
        }
    }
}
