namespace Minoza.BusinessCore
{
    using global::BaseUtil.Net.Math;
    using global::BaseUtil.Net.Unit;
    using global::BaseUtil.Net.Value;
    using global::BaseUtil.Net.Value.Builder;
    using global::Minoza.BusinessCore.Calibration;
    using global::Minoza.BusinessCore.Calibration.Dac;
    using global::Minoza.BusinessCore.Calibration.Dgs;
    using global::Minoza.BusinessCore.FocalLaws;
    using global::Minoza.BusinessCore.Programming;
    using global::Minoza.BusinessCore.Programming.StateConstraints;
    using global::Minoza.BusinessCore.Setup;
    using global::Minoza.BusinessCore.Setup.Enums;
    using global::Minoza.BusinessCore.Setup.Outputs;
    using global::Minoza.Model.UltrasoundTechnology;
    using Technology = global::Minoza.Model.UltrasoundTechnology.Technology;
    using global::Minoza.Model.UltrasoundTechnology.Sizing;
    using SizingType = global::Minoza.Model.UltrasoundTechnology.Sizing.SizingType;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Minoza.BusinessCore.Capabilities;

    /// <summary>
    /// Represents context for an inspection.
    /// </summary>
    internal class Context : IInternalContext
    {
        /// <summary>
        /// Parameters to access the data.
        /// </summary>
        private readonly ConfigurationParameter _configParams;

        /// <summary>
        /// Gets the AScan synchronization source, may return <see langword="null" />.
        /// </summary>
        private readonly Func<SynchronizationSource> _getAScanSynchronizationSourceOrNull;

        /// <summary>
        /// Group identifier the context belongs to.
        /// </summary>
        private readonly GroupIdentifier _groupId;

        /// <summary>
        /// Gain offset at context level.
        /// </summary>
        private readonly BoundedValue<double> _gainOffset;

        /// <summary>
        /// Observable value of the TCG curve.
        /// </summary>
        private readonly ObservableValue<Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve> _timeCorrectedGainCurve;

        /// <summary>
        /// Beam delay calibration state wrapper.
        /// </summary>
        private readonly CalibrationStateWrapper<double> _beamDelayCalibrationStateWrapper;

        /// <summary>
        /// Gain offset calibration state wrapper.
        /// </summary>
        private readonly CalibrationStateWrapper<double> _gainOffsetCalibrationStateWrapper;

        /// <summary>
        /// Time corrected gain calibration state wrapper.
        /// </summary>
        private readonly CalibrationStateWrapper<Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve> _tcgCalibrationStateWrapper;

        /// <summary>
        /// An instance of an object used to raise the setup changed event.
        /// </summary>
        private ISetupChangedEventRaiser _setupChangedEventRaiser;

        /// <summary>
        /// The <see cref="DistanceAmplitudeCorrection"/>.
        /// </summary>
        private DistanceAmplitudeCorrection _distanceAmplitudeCorrection;

        /// <summary>
        /// The <see cref="DistanceGainSizing"/>.
        /// </summary>
        private readonly DistanceGainSizing _distanceGainSizing;

        /// <summary>
        /// Represents the service gateway capabilities.
        /// </summary>
        private readonly DeviceCapabilities _deviceCapabilities;

        /// <summary>
        /// Reference amplitude.
        /// </summary>
        private readonly IBoundedValue<double> _referenceAmplitude;

        /// <summary>
        /// Calibration state.
        /// </summary>
        private readonly CalibrationState _calibrationState;

        /// <summary>
        /// Distance gain sizing information.
        /// </summary>
        private DGSContextInfo _dgsInfo;

        /// <summary>
        /// Gets internal reference to internal <see cref="DistanceAmplitudeCorrection"/>.
        /// </summary>
        internal DistanceAmplitudeCorrection InternalDistanceAmplitudeCorrection => _distanceAmplitudeCorrection;

        /// <summary>
        /// Gets the internal <see cref="DistanceGainSizing"/>.
        /// </summary>
        internal DistanceGainSizing InternalDistanceGainSizing => _distanceGainSizing;

        /// <summary>
        /// Gets DGS context information.
        /// </summary>
        internal DGSContextInfo InternalDgsInfo => _dgsInfo;

        #region Public Event

        /// <inheritdoc />
        public event Action BeamDelayChanged;

        /// <inheritdoc />
        public event EventHandler InternalBeamDelayChanged;

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public uint ID => Identifier.ContextId;

        /// <inheritdoc />
        public virtual ContextIdentifier Identifier { get; }

        /// <inheritdoc />
        public virtual IReadOnlyList<ContextGate> Gates { get; }

        /// <inheritdoc />
        IReadOnlyList<IGate> IContext.Gates => Gates;

        /// <inheritdoc />
        public double BeamDelay
        {
            get => GetBeamDelay();
            set => SetBeamDelay_AboveCalibrationWrapper(value);
        }

        /// <inheritdoc />
        public double BeamDelayMinimum => Capabilities.GetBeamDelayLimits().LowerBoundary;

        /// <inheritdoc />
        public double BeamDelayMaximum => Capabilities.GetBeamDelayLimits().UpperBoundary;

        /// <inheritdoc />
        public IBoundedValue<double> GainOffset => _gainOffset;

        /// <inheritdoc />
        public double SumGain => GetSumGain();

        /// <inheritdoc />
        public double SumGainMinimum => Capabilities.GetSumGainLimits(_groupId, Identifier.ContextId).LowerBoundary;

        /// <inheritdoc />
        public double SumGainMaximum => Capabilities.GetSumGainLimits(_groupId, Identifier.ContextId).UpperBoundary;

        /// <inheritdoc />
        public SumGainMode SumGainMode => GetSumGainMode();

        /// <inheritdoc />
        public IObservableValue<Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve> TimeCorrectedGainCurve => _timeCorrectedGainCurve;

        /// <inheritdoc />
        public Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve DistanceAmplitudeCorrection => _distanceAmplitudeCorrection;

        /// <inheritdoc />
        public Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve DistanceGainSizing => _distanceGainSizing;

        /// <inheritdoc />
        public IDGSContextInfo DgsInfo => _dgsInfo;

        /// <inheritdoc />
        public IInternalBeamPositioning InternalBeamPositioning { get; }

        /// <inheritdoc />
        public virtual IBeamPositioning BeamPositioning => InternalBeamPositioning;

        /// <inheritdoc />
        public virtual AscanWindowForContext AscanWindow { get; }

        /// <inheritdoc />
        IAscanWindowReaderForContext IContext.AscanWindow => AscanWindow;

        /// <summary>
        /// Gets the AScan Configuration.
        /// </summary>
        private IDataLayerAScanConfiguration AScanConfiguration => _configParams.DataProgramming.Configuration.AScan;

        /// <summary>
        /// Gets the Capabilities.
        /// </summary>
        private IDataLayerCapabilities Capabilities => _configParams.DataProgramming.Capabilities;

        /// <inheritdoc />
        public ISizingCurve EditableDacCurve => _distanceAmplitudeCorrection;

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Context"/> class with an ID.
        /// </summary>
        /// <param name="configParams" type="Minoza.BusinessCore.ConfigurationParameter">Parameters to access the data.</param>
        /// <param name="contextId" type="System.UInt">The context identifier.</param>
        /// <param name="groupId" type="Minoza.Model.UltrasoundTechnology.GroupIdentifier">The group identifier owning the context.</param>
        /// <param name="dataPipelineScopeableFactory" type="Minoza.BusinessCore.IDataPipelineScopeFactory"><see cref="IDataPipelineScopeFactory" /> instance, will be used to create <see cref="IDisposable" /> scopes that simplify DataProgamming validatoin.</param>
        /// <param name="backupAndCompareGenerator" type="Minoza.BusinessCore.Setup.BackupAndCompareGenerator"><see cref="Minoza.BusinessCore.Setup.BackupAndCompareGenerator"/> instance, will be used to create <see cref="IDisposable"/> scopes that allow the same entity running multiple actions to be considered a black box.</param>
        /// <param name="beamPositioning" type="Minoza.BusinessCore.FocalLaws.IInternalBeamPositioning">The beam positioning used to compute the angles and offsets of the context.</param>
        /// <param name="getVelocity" type="System.Func{System.Double}">Get velocity.</param>
        /// <param name="getAScanSynchronizationSourceOrNull" type="System.Func{Minoza.Model.UltrasoundTechnology.SynchronizationSource}">Get synchronization source for AScan, may be <see langword="null" />.</param>
        /// <param name="setupChangedEventRaiser" type="Minoza.BusinessCore.Setup.ISetupChangedEventRaiser">Used to raise setup changed event.</param>
        /// <param name="pipelineConfigScopeGenerator" type="Minoza.BusinessCore.ScopableDelegateFactory<double>">Used to restart pipeline.</param>
        /// <param name="beamsUpdateScopeFactory" type="Minoza.BusinessCore.ScopableDelegateFactory<double>">Used to update beams.</param>
        /// <param name="calibrationState" type="Minoza.BusinessCore.Calibration.CalibrationState">Used to update calibration state.</param>
        /// <param name="notificationLock" type="BaseUtil.Net.Lock.INotificationLock">Used to restore calibration state on cancelled edit.</param>
        /// <param name="deviceCapabilities" type="Minoza.BusinessCore.Capabilities.DeviceCapabilities">Represents the service gateway capabilities.</param>
        /// <param name="referenceAmplitude" type="BaseUtil.Net.Value.IBoundedValue3">Reference amplitude.</param>>
        /// <exception cref="ArgumentNullException">Exception raised when any parameter is null.</exception>
        public Context(
            ConfigurationParameter configParams,
            uint contextId,
            GroupIdentifier groupId,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            BackupAndCompareGenerator backupAndCompareGenerator,
            IInternalBeamPositioning beamPositioning,
            Func<double> getVelocity,
            Func<SynchronizationSource> getAScanSynchronizationSourceOrNull,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            ScopableDelegateFactory pipelineConfigScopeGenerator,
            ScopableDelegateFactory beamsUpdateScopeFactory,
            CalibrationState calibrationState,
            global::BaseUtil.Net.Lock.INotificationLock notificationLock,
            DeviceCapabilities deviceCapabilities,
            IBoundedValue<double> referenceAmplitude)
        {
            if (backupAndCompareGenerator == null) throw new ArgumentNullException(nameof(backupAndCompareGenerator));
            if (getVelocity == null) throw new ArgumentNullException(nameof(getVelocity));
            if (setupChangedEventRaiser == null) throw new ArgumentNullException(nameof(setupChangedEventRaiser));
            if (pipelineConfigScopeGenerator == null) throw new ArgumentNullException(nameof(pipelineConfigScopeGenerator));
            if (beamsUpdateScopeFactory == null) throw new ArgumentNullException(nameof(beamsUpdateScopeFactory));

            {
                _configParams = configParams ?? throw new ArgumentNullException(nameof(configParams));
                InternalBeamPositioning = beamPositioning ?? throw new ArgumentNullException(nameof(beamPositioning));
                _groupId = groupId;
                _getAScanSynchronizationSourceOrNull = getAScanSynchronizationSourceOrNull;
                _deviceCapabilities = deviceCapabilities;
                _referenceAmplitude = referenceAmplitude;
                _calibrationState = calibrationState;
                Identifier = new ContextIdentifier
                {
                    GroupId = groupId.Identifier,
                    ContextId = contextId
                };
            }

            if (dataPipelineScopeableFactory == null) throw new ArgumentNullException(nameof(dataPipelineScopeableFactory));

            // The beam delay wrapper writes through nested scopes: the outermost data-pipeline
            // scope wraps backup-and-compare, then pipeline restart, then the beams update that
            // finally calls SetBeamDelay_CalledByCalibrationWrapper. Reordering the nesting
            // changes which scope opens first and closes last around the write.
            _beamDelayCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper(
                calibrationState,
                GetBeamDelay,
                dataPipelineScopeableFactory.CreateScopeGenerator<double>(
                    backupAndCompareGenerator.CreateScopeGenerator<double>(
                        pipelineConfigScopeGenerator.CreateScopeGenerator<double>(
                            beamsUpdateScopeFactory.CreateScopeGenerator<double>(
                                SetBeamDelay_CalledByCalibrationWrapper, true), true),
                        true,
                        groupToUpdateOnly: groupId.Identifier),
                    false),
                notificationLock,
                CalibrationType.WedgeDelay,
                CalibrationType.DistanceGainSizing);

            var stateConstraints = configParams.DataProgramming.Capabilities.Constraints;

            // Gain offset writes go straight to the beam gain with no extra scopes, and a change
            // marks sensitivity and distance gain sizing calibration as affected.
            _gainOffsetCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper(
                calibrationState,
                () => AScanConfiguration.GetBeamGain(groupId, contextId),
                value => AScanConfiguration.SetBeamGain(groupId, contextId, value),
                notificationLock,
                CalibrationType.Sensitivity,
                CalibrationType.DistanceGainSizing);

            // The limits are delegates, so they are read from the capabilities on each check
            // rather than fixed at construction.
            _gainOffset = new BoundedValueBuilder<double>()
                .SetDelegatedBoundary(() => this.Capabilities.GetBeamGainLimits(groupId, contextId).LowerBoundary, () => this.Capabilities.GetBeamGainLimits(groupId, contextId).UpperBoundary)
                .SetValue(_gainOffsetCalibrationStateWrapper)
                .SetUnitType(UnitType.Decibel)
                .BuildResult(nameof(GainOffset));

            // The gain offset is made read-only whenever the state constraints lock the context
            // gain offset field; ApplySetup lifts this inside its constraint-disabling scope.
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _gainOffset, ConstraintField.ContextGainOffset);

            _tcgCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper<Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve>(
                calibrationState,
                () => AScanConfiguration.GetTimeCorrectedGainCurve(groupId, contextId),
                newCurve =>
                {
                    // A null curve is never passed down: it is replaced by an empty curve with
                    // capability index 0, so clearing TCG means writing a curve with no points.
                    if (newCurve == null)
                    {
                        newCurve = new TimeCorrectedGainCurve(0, Enumerable.Empty<Model.UltrasoundTechnology.Sizing.IReadOnlySizingPoint>(), 0.0);
                    }

                    // The synchronized flag is evaluated at write time, so it follows the current
                    // AScan and gate 1 synchronization.
                    AScanConfiguration.SetTimeCorrectedGainCurve(groupId, contextId, newCurve, IsSizingCurveSynchronized());
                },
                notificationLock,
                CalibrationType.TimeCorrectedGain);

            _timeCorrectedGainCurve = new ObservableValueBuilder<Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve>()
                .SetValue(_tcgCalibrationStateWrapper)
                .SetUnitType(UnitType.None)
                .BuildResult("Context.TimeCorrectedGainCurve");

            // The beam angle must be set before CreateGates, because gate creation depends on the
            // focal law computed from it.
            if (configParams.DataProgramming.GetGroupType(groupId) == Technology.ConventionalUltrasound)
            {
                // Update beam angle here to be sure it is done before focal law computation in CreateGates below.
                configParams.DataProgramming.SetBeamAngle(groupId, contextId, beamPositioning.RefractedAngle);
            }

            Gates = CreateGates(configParams, groupId, contextId, beamPositioning.RefractedAngle, getVelocity, setupChangedEventRaiser, dataPipelineScopeableFactory);
            // Subscribing here keeps the available synchronization sources of every gate current
            // whenever any gate is enabled or disabled.
            RegisterGates();

            AscanWindow = new AscanWindowForContext(
                configParams,
                groupId,
                contextId,
                beamPositioning.RefractedAngle,
                getVelocity,
                deviceCapabilities);

            // The sizing curves and DGS info start empty and default; ApplySetup or the setters
            // fill them later.
            _distanceAmplitudeCorrection = new DistanceAmplitudeCorrection();
            _distanceGainSizing = new DistanceGainSizing();
            _dgsInfo = DGSContextInfo.MakeDefault();

            // This must run last, after the gain offset and TCG observables exist, or the
            // subscription would hit uninitialized fields.
            SubscribeToInputChanges(setupChangedEventRaiser);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Context"/> for foolstub.
        /// </summary>
        internal Context()
        {
        }

        #endregion Public Constructors

        #region Public Methods

        private SumGainMode GetSumGainMode()
        {
            if (AScanConfiguration.GetSumGainIsAutomatic(_groupId, Identifier.ContextId))
            {
                return Minoza.BusinessCore.SumGainMode.Auto;
            }

            return Minoza.BusinessCore.SumGainMode.Custom;
        }

        private double GetSumGain() => AScanConfiguration.GetSumGain(_groupId, Identifier.ContextId);

        private void SetBeamDelay_AboveCalibrationWrapper(double beamDelay)
        {
            // The requested value is clipped to the capability limits first, so a request outside
            // the range is pinned to the nearest limit; for example with limits 0 to 100, a
            // request of 150 is stored as 100.
            double currentBeamDelay = GetBeamDelay();
            double newBeamDelay = Clipping.Clip(beamDelay, BeamDelayMinimum, BeamDelayMaximum);

            // An approximately equal value is a no-op: no calibration state change and no events.
            if (Comparison.AreApproximatelyEqual(currentBeamDelay, newBeamDelay))
            {
                return;
            }

            // Writing through the wrapper marks wedge delay and DGS calibration as affected and
            // runs the scope chain.
            _beamDelayCalibrationStateWrapper.Value = newBeamDelay;

            BeamDelayChanged?.Invoke();

            // The raiser is null until SubscribeToInputChanges has run, so the call is
            // conditional.
            _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        }

        private void SetBeamDelay_CalledByCalibrationWrapper(double beamDelay)
        {
            // Gates is null while the constructor is still running, so the calibration wrapper can
            // be called before gates exist.
            if (Gates != null)
            {
                // Gates synchronized on the main bang have positions tied to the beam delay; their
                // start and width are saved so they can be reapplied after the delay moves.
                foreach (var gate in Gates.Where(g => g.SynchronizationSource.Value.IsMainBang))
                {
                    gate.SaveStartAndWidth();
                }
            }

            SetBeamDelay(beamDelay);

            // Listeners run between the delay write and the gate restore, so they see the new
            // delay and the old gate settings.
            InternalBeamDelayChanged?.Invoke(this, EventArgs.Empty);

            if (Gates != null)
            {
                foreach (var gate in Gates.Where(g => g.SynchronizationSource.Value.IsMainBang))
                {
                    gate.ReApplyStartAndWidth();
                }
            }
        }

        /// <summary>
        /// Updates beam delay.
        /// </summary>
        /// <param name="beamDelay">New beam delay.</param>
        /// <remarks>
        /// May trigger configuration update (no check for equality).
        /// </remarks>
        public void SetBeamDelay(double beamDelay)
        {
            _configParams.DataProgramming.SetBeamDelay(_groupId, Identifier.ContextId, beamDelay);
        }

        /// <summary>
        /// Unlike the public setter, this path skips the equality check, the calibration wrapper
        /// and the events; it only clips, so applying a setup does not touch calibration state.
        /// </summary>
        private void SetBeamDelayInApplySetup(double beamDelay)
        {
            double newBeamDelay = Clipping.Clip(beamDelay, BeamDelayMinimum, BeamDelayMaximum);

            SetBeamDelay(newBeamDelay);
        }

        /// <summary>
        /// Gets beam delay.
        /// </summary>
        /// <returns>Beam delay.</returns>
        private double GetBeamDelay() => _configParams.DataProgramming.GetBeamDelay(_groupId, Identifier.ContextId);

        /// <summary>Create gates and initialize with default value</summary>
        /// <remarks>
        /// The default value to be according with default FocalLaw configuration. Same as Default Wizard
        /// </remarks>
        private static List<ContextGate> CreateGates(
            ConfigurationParameter configParams,
            GroupIdentifier groupId,
            uint contextId,
            double refractedAngle,
            Func<double> getVelocity,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            IDataPipelineScopeFactory restartPipeline)
        {
            // The group gate quantity is forced to the device maximum, so the gate list index
            // matches the gate ID.
            uint quantity = configParams.DataProgramming.Capabilities.GetGateMaxQuantity();
            configParams.DataProgramming.Configuration.SetGateQuantity(groupId, quantity);

            var gates = new List<ContextGate>((int)quantity);
            for (uint i = 0; i < quantity; ++i)
            {
                ContextGate gate = new ContextGate(
                    configParams,
                    i,
                    groupId,
                    contextId,
                    restartPipeline,
                    refractedAngle,
                    getVelocity,
                    setupChangedEventRaiser);
                gates.Add(gate);
            }

            return gates;
        }

        /// <summary>Updates available Synchro Souce when Gates Enable property changed</summary>
        /// <remarks>
        /// Event handler for IGate.Enable changed event. Must update Synchro source.
        /// </remarks>
        private void UpdateSynchroSourceWhenGatesChanged(object obj, PropertyChangedEventArgs args)
        {
            foreach (ContextGate gate in Gates)
            {
                gate.UpdateAvailableSynchronizationSources();
            }
        }

        /// <summary>Registers Gates Data</summary>
        /// <remarks>
        /// Subscribes to gate property changed event.
        /// </remarks>
        private void RegisterGates()
        {
            foreach (ContextGate gate in Gates)
            {
                gate.IsEnabled.PropertyChanged += UpdateSynchroSourceWhenGatesChanged;
            }
        }

        /// <summary>Unregisters Gates Data</summary>
        /// <remarks>
        /// Unsubscribes from gate property changed event.
        /// </remarks>
        private void UnregisterGates()
        {
            foreach (ContextGate gate in Gates)
            {
                gate.IsEnabled.PropertyChanged -= UpdateSynchroSourceWhenGatesChanged;
            }
        }

        /// <summary>
        /// Listens to all the input changed to detect a change in setup.
        /// </summary>
        /// <remarks>
        /// Gate setup changes are handled by the gate itself.
        /// </remarks>
        /// <param name="setupChangeRaiser">An instance of an object used to raise the setup changed event.</param>
        private void SubscribeToInputChanges(ISetupChangedEventRaiser setupChangeRaiser)
        {
            _setupChangedEventRaiser = setupChangeRaiser;
            var setupChanged = new PropertyChangedEventHandler(RaiseSetupChanged);
            GainOffset.PropertyChanged += setupChanged;
            // The TCG observable is assigned in the constructor, so this check only matters for
            // the parameterless constructor.
            if (TimeCorrectedGainCurve != null)
            {
                TimeCorrectedGainCurve.PropertyChanged += setupChanged;
            }
        }

        /// <summary>Extracts this context setup from properties values into an instance of <see cref="ContextSetup"/></summary>
        /// <remarks>
        /// This method extracts the current properties values into a setup instance which could be stored or transferred to the Instrument.
        /// </remarks>
        /// <param name="sizingType">The sizing types.</param>
        /// <returns>The context setup instance.</returns>
        public ContextSetup ExtractSetup(SizingType sizingType)
        {
            var setup = new ContextSetup
            {
                ID = ID,
                BeamDelay = BeamDelay,
                GainOffset = GainOffset.Value,
                SumGain = SumGain,
                SumGainMode = this.SumGainMode.Convert(),
                SkewAngle = BeamPositioning.SkewRelativeToTransducer,
                ScanOffset = BeamPositioning.BeamSecondaryOffset,
                IndexOffset = BeamPositioning.BeamPrimaryOffset,
                RefractedAngle = BeamPositioning.RefractedAngle
            };

            // Only the curve of the chosen sizing type is stored; the others stay unset in the
            // setup.
            switch (sizingType)
            {
                case SizingType.TimeCorrectedGain:
                    setup.SizingCurve = ExtractSetup(TimeCorrectedGainCurve?.Value);
                    break;
                case SizingType.DistanceAttenuationCorrection:
                    setup.SizingCurve = _distanceAmplitudeCorrection.ExtractSetup();
                    break;
                case SizingType.DistanceGainSizing:
                    setup.DistanceGainSizingContextSetup = _dgsInfo.ExtractSetup();
                    // The curve is copied into plain time and value points, so later edits to the
                    // live curve do not change the setup.
                    setup.DistanceGainSizingContextSetup.Curve = DistanceGainSizing.Points.Select(p => new SizingPointSetup { Time = p.Position, Value = p.Value }).ToList();
                    break;
            }

            foreach (var gate in Gates)
            {
                GateSetup gateSetup = gate.ExtractSetup();
                setup.GateSetups.Add(gateSetup);
            }

            return setup;
        }

        private static SizingCurveSetup ExtractSetup(Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve tcgCurve)
        {
            if (tcgCurve != null)
            {
                return new SizingCurveSetup
                {
                    SectionIndex = tcgCurve.CapabilityIndex,
                    Points = tcgCurve.Points.Select(p => new SizingPointSetup { Time = p.Position, Value = p.Value }).ToList()
                };
            }

            return null;
        }

        /// <summary>
        /// Two null curves count as equal, and a null curve never equals a non-null one. Otherwise
        /// the capability index, point count and each point's time and value must match within the
        /// approximate tolerance, in order.
        /// </summary>
        private static bool AreSameCurve(Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve tcgCurve, SizingCurveSetup setupCurve)
        {
            if (tcgCurve == null)
            {
                return setupCurve == null;
            }

            if (setupCurve == null)
            {
                return false;
            }

            if (tcgCurve.CapabilityIndex != setupCurve.SectionIndex)
            {
                return false;
            }

            var actualPoints = tcgCurve.Points.ToList();
            if (actualPoints.Count != setupCurve.Points.Count)
            {
                return false;
            }

            for (int i = 0, count = actualPoints.Count; i < count; i++)
            {
                if (!Comparison.AreApproximatelyEqual(actualPoints[i].Position, setupCurve.Points[i].Time) ||
                    !Comparison.AreApproximatelyEqual(actualPoints[i].Value, setupCurve.Points[i].Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Compares the setup instance given to this context.</summary>
        /// <remarks>
        /// This method triggers the notification change events if the setup given has different values than the values contained in this context
        /// It also trigger the validation methods of the setup instances given to compare with the ones contained in this context.
        /// </remarks>
        /// <param name="backup">The inspection context setup to compare and raises events if needed.</param>
        public void CompareSetupAndRaise(ContextSetup backup)
        {
            // Throws on a null setup or mismatched ID before any event is raised.
            ValidateSetup(backup);

            if (!Comparison.AreApproximatelyEqual(BeamDelay, backup.BeamDelay))
            {
                BeamDelayChanged?.Invoke();
            }

            if (!Comparison.AreApproximatelyEqual(_gainOffset.Value, backup.GainOffset))
            {
                _gainOffset.NotifyValuePropertyChanged();
            }

            if (!AreSameCurve(_timeCorrectedGainCurve.Value, backup.SizingCurve))
            {
                _timeCorrectedGainCurve.NotifyValuePropertyChanged();
            }

            // Only gates present on both sides are compared; extra gates on either side are
            // ignored.
            for (int i = 0, count = Math.Min(Gates.Count, backup.GateSetups.Count); i < count; ++i)
            {
                Gates[i].CompareSetupAndRaise(backup.GateSetups[i]);
            }
        }

        /// <summary>Applies the specified setup to this context.</summary>
        /// <remarks>
        /// This method triggers the notification change events if the setup given has different values than the values contained in this context
        /// It also trigger the validation methods of the setup instances given to compare with the ones contained in this context.
        /// </remarks>
        /// <param name="newSetup">The context setup.</param>
        /// <param name="sizingType">The sizing types .</param>
        /// <param name="state">The actual state.</param>
        public void ApplySetup(ContextSetup newSetup, SizingType sizingType, global::Minoza.Model.State state)
        {
            // Constraints are lifted for the whole apply, so read-only fields such as the gain
            // offset can be restored from the setup.
            using (StateConstraintUtility.DisableConstraintsScope(_configParams))
            {
                ValidateSetup(newSetup);

                // The clipped direct write is used here so restoring a setup does not mark beam
                // delay as uncalibrated.
                SetBeamDelayInApplySetup(newSetup.BeamDelay);
                _gainOffset.SetValue(newSetup.GainOffset);
                AScanConfiguration.SetSumGain(_groupId, ID, newSetup.SumGain, newSetup.SumGainMode == Setup.Enums.SumGainMode.Auto);
                if (sizingType == SizingType.DistanceAttenuationCorrection)
                {
                    DacValidator dacValidator;
                    Calibration.ITimeCorrectedGainCapabilities capabilities;
                    // Any connector other than Ut uses the phased array TCG capabilities; only the
                    // first capability entry is used in both cases.
                    if (_configParams.DataProgramming.GetConnectorType(_groupId) != Technology.ConventionalUltrasound)
                    {
                        var phasedArrrayCapabilities = _deviceCapabilities.PhasedArrayCapabilities.TimeCorrectedGainCapabilities[0];
                        capabilities = phasedArrrayCapabilities;
                    }
                    else
                    {
                        capabilities = _deviceCapabilities.ConventionalCapabilities.TimeCorrectedGainCapabilities[0];
                    }
                    dacValidator = new DacValidator(capabilities, _referenceAmplitude);

                    _distanceAmplitudeCorrection.ApplySetup(newSetup.SizingCurve, dacValidator);
                }

                // The gate setup ID is used as the list index, which relies on gates being created
                // in ID order from 0.
                foreach (var setup in newSetup.GateSetups)
                {
                    Gates[(int)setup.ID].ApplySetup(setup);
                }

                // TCG is applied after the gates, so IsSizingCurveSynchronized reads the restored
                // gate 1 synchronization.
                if (sizingType == SizingType.TimeCorrectedGain)
                {
                    ApplyTcgSetup(newSetup.SizingCurve);
                }

                if (newSetup.DistanceGainSizingContextSetup != null)
                {
                    _dgsInfo.ApplySetup(newSetup.DistanceGainSizingContextSetup);

                    // Each DGS point gets a y correction of 1.0, so the restored curve is applied
                    // without correction.
                    var dgsCurve = newSetup.DistanceGainSizingContextSetup.Curve.Select(p => new SizingPoint(p.Time, p.Value));
                    var yCorrection = Enumerable.Repeat(1.0f, newSetup.DistanceGainSizingContextSetup.Curve.Count);
                    _distanceGainSizing.Swap(dgsCurve, yCorrection);
                }
            }
        }

        /// <summary>
        /// Extracts TCG setup.
        /// </summary>
        /// <returns><see cref="SizingCurveSetup"/>. May be null.</returns>
        public SizingCurveSetup ExtractTcgSetup()
        {
            return ExtractSetup(TimeCorrectedGainCurve?.Value);
        }

        /// <summary>
        /// Applies TCG setup.
        /// </summary>
        /// <param name="sizingSetup"><see cref="SizingCurveSetup"/>. May be null.</param>
        public void ApplyTcgSetup(SizingCurveSetup sizingSetup)
        {
            // A null setup passes null, which the TCG wrapper turns into an empty curve.
            TimeCorrectedGainCurve.Value = sizingSetup == null ? null : new TimeCorrectedGainCurve(sizingSetup.SectionIndex, sizingSetup.Points.Select(p => new SizingPoint(p.Time, p.Value)).ToList(), 0);
        }

        /// <summary>Verifies that the adjustments made to beam delay and gain offset are considered, as absolute adjustment,in the <see cref="Calibration.CalibrationState"/>.</summary>
        /// <param name="setup">The setup with the beam delay and/or gain offset to verify.</param>
        public void VerifyAdjustmentsInCalibrationState(ContextSetup setup)
        {
            // Beam delay uses an explicit tolerance of 0.0001, while the other fields use the
            // default comparison tolerance.
            if (!Comparison.AreApproximatelyEqual(setup.BeamDelay, BeamDelay, 0.0001))
            {
                _beamDelayCalibrationStateWrapper?.SetUncalibrated();
            }

            if (!Comparison.AreApproximatelyEqual(setup.GainOffset, GainOffset.Value))
            {
                _gainOffsetCalibrationStateWrapper?.SetUncalibrated();
            }

            // A sum gain or sum gain mode change clears both sensitivity and DGS calibration,
            // since both depend on the overall gain.
            if (!Comparison.AreApproximatelyEqual(setup.SumGain, SumGain))
            {
                _calibrationState.ClearSensitivityCalibration();
                _calibrationState.ClearDistanceGainSizingCalibration();
            }

            if (setup.SumGainMode != this.SumGainMode.Convert())
            {
                _calibrationState.ClearSensitivityCalibration();
                _calibrationState.ClearDistanceGainSizingCalibration();
            }

            // This uses object.Equals, not AreSameCurve, so an equal curve counts as changed
            // unless SizingCurveSetup defines value equality.
            if (!object.Equals(setup.SizingCurve, ExtractSetup(TimeCorrectedGainCurve?.Value)))
            {
                _tcgCalibrationStateWrapper?.SetUncalibrated();
            }
        }

        /// <summary>
        /// Updates synchronization source of all gates from last known AScan synchronization source.
        /// </summary>
        public void UpdateGatesSynchronizationSources()
        {
            // Without a source provider, or when it returns null, gates fall back to main bang
            // synchronization.
            SynchronizationSource source = _getAScanSynchronizationSourceOrNull?.Invoke() ?? SynchronizationSource.CreateMainBang();

            foreach (ContextGate gate in Gates)
            {
                // The AScan source is set before the available sources are recomputed, since the
                // available list depends on it.
                gate.SetAScanSynchronizationSource(source);
                gate.UpdateAvailableSynchronizationSources();
            }
        }

        /// <summary>
        /// Validates the setup given.
        /// </summary>
        /// <param name="contextSetup">The setup of the context being verified.</param>
        /// <exception cref="ArgumentNullException">Exception raised when the setup is null.</exception>
        /// <exception cref="ArgumentException">Exception raised when ID in setup is different from ID of context.</exception>
        private void ValidateSetup(ContextSetup contextSetup)
        {
            if (contextSetup == null)
            {
                throw new ArgumentNullException(nameof(contextSetup));
            }

            if (ID != contextSetup.ID)
            {
                throw new ArgumentException(string.Format("Invalid context ID (actual: {0}, expected: {1}).", contextSetup.ID, ID), nameof(contextSetup));
            }

            // Other errors are handled directly by properties.
        }

        /// <inheritdoc />
        public void ApplySetup(ContextOutputSetup newOutputSetup)
        {
            // Nothing to do
        }

        /// <inheritdoc />
        public ContextOutputSetup ExtractOutputSetup()
        {
            var outputSetup = new ContextOutputSetup
            {
                ID = ID,
                RequestedAScanStart = (long)AscanWindow.StartInTime.Value, // Value is in nano second
                RequestedAScanRange = (long)AscanWindow.RangeInTime.Value, // Value is in nano second
                ProgrammedAScanStart = Math.Floor(Rounding.RoundToResolutionLikeMXU42(AscanWindow.ProgrammedStartInTime / 10, 1) * 10), // Value is in nano second, 42 round to 0.1 then converts from nano second to ten nano second
                ProgrammedAScanRange = Math.Floor(Rounding.RoundToResolutionLikeMXU42(AscanWindow.ProgrammedRangeInTime / 10, 1) * 10), // Value is in nano second, 42 round to 0.1 then converts from nano second to ten nano second
                BeamDelay = BeamDelay
            };

            foreach (var gate in Gates)
            {
                GateOutputSetup gateSetup = gate.ExtractOutputSetup();
                outputSetup.GateOutputSetups.Add(gateSetup);
            }

            return outputSetup;
        }

        /// <inheritdoc />
        public void SetTimeCorrectedGainCurve(Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve curve)
        {
            // The curve is written directly to the configuration, bypassing the TCG calibration
            // wrapper, so the calibration state is not changed; the notification is raised by
            // hand.
            _configParams.DataProgramming.Configuration.AScan.SetTimeCorrectedGainCurve(_groupId, ID, curve, IsSizingCurveSynchronized());
            _timeCorrectedGainCurve.NotifyValuePropertyChanged();
        }

        /// <inheritdoc />
        public void SetGainOffset(double value)
        {
            _gainOffset.SetValue(value);
        }

        /// <summary>
        /// Is sizing curve is synchronized.
        /// </summary>
        public bool IsSizingCurveSynchronized()
        {
            // The curve counts as synchronized when either the group AScan or gate index 1 is not
            // on the main bang. Gates must hold at least two entries.
            return !AScanConfiguration.GetAScanSynchronization(_groupId).IsMainBang
                || !Gates[1].SynchronizationSource.Value.IsMainBang;
        }

        /// <summary>
        /// Raises the beam delay changed if any subscriber is registered.
        /// </summary>
        public void RaiseBeamDelayChanged()
        {
            BeamDelayChanged?.Invoke();
        }

        private void RaiseSetupChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the Value property raise setup changed; other property notifications
            // such as boundaries are ignored.
            if (e.PropertyName == nameof(global::BaseUtil.Net.Value.IValueAccessor<double>.Value))
            {
                _setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Gate handlers are removed so the gates no longer call back into a disposed context.
            UnregisterGates();
            (BeamPositioning as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Sets distance gain sizing information.
        /// </summary>
        public void SetDgsInfo(DGSContextInfo dgsContextInfo) => _dgsInfo = dgsContextInfo;

        /// <summary>
        /// Sets distance gain sizing amplification factors.
        /// </summary>
        public void SetDgsFactors(IDGSContextInfo dgsContextInfo)
        {
            var amplifications = dgsContextInfo?.AmplificationFactors;
            // A null argument sets null factors; if DGS info is null, nothing happens.
            _dgsInfo?.SetAmplificationFactors(amplifications);
        }

        /// <summary>
        /// Swaps distance gain sizing curve.
        /// </summary>
        internal void SwapDistanceGainSizingCurve(IEnumerable<Model.UltrasoundTechnology.Sizing.IReadOnlySizingPoint> fullPathTimeCurve, IEnumerable<float> yCorrection)
        {
            _distanceGainSizing.Swap(fullPathTimeCurve, yCorrection);
        }

        /// <summary>
        /// Recalculate DGS.
        /// </summary>
        public IDistanceGainSizingOutput RecalculateDgs(ICalibrationService calibrationService, IPhasedArrayConventionalContextGroup group, uint contextIndex)
        {
            var input = _dgsInfo.CreateDgsInput(group);
            return calibrationService.ModifyDistanceGainSizing(contextIndex, input, true);
        }

        /// <summary>
        /// Get list of Gains Factors for each Amplitude Point
        /// </summary>
        /// <returns>Array of Gain Factors of the same length of AscanWindow.PointsQuantity</returns>
        public float[] GetAmplificationFactors(IReadOnlyList<Model.UltrasoundTechnology.Sizing.IReadOnlySizingPoint> curvePointsFullPathTime, IReadOnlyList<float> yCorrection)
        {
            int amplitudeQuantity = AscanWindow.PointsQuantity;

            float startInFullPathSecond = (float)UnitUtils.Convert(AscanWindow.StartInTime.Value, AscanWindow.StartInTime.Unit, UnitType.Second);
            float rangeInFullPathSecond = (float)UnitUtils.Convert(AscanWindow.RangeInTime.Value, AscanWindow.RangeInTime.Unit, UnitType.Second);

            // A window with one point or none has a step of 0, which avoids dividing by zero; for
            // example 0.001 s over 11 points gives a 0.0001 s step.
            float pointStep = amplitudeQuantity <= 1 ? 0.0f : (rangeInFullPathSecond / (amplitudeQuantity - 1));
            // Curve positions and y corrections are indexed in parallel, so both lists must be the
            // same length.
            double GetPosition(int index) => curvePointsFullPathTime[index].Position;
            float GetYCorrection(int index) => yCorrection[index];
            // Sample times are expressed in seconds of full path time, matching the units of the
            // curve positions.
            double GetPointSecond(int index) => startInFullPathSecond + index * pointStep;

            var amplitude = new float[amplitudeQuantity];

            PointsArrayInterpolation.ApplyLinearInterpolation(
                amplitude,
                curvePointsFullPathTime.Count,
                1.0f,
                GetPosition,
                GetYCorrection,
                GetPointSecond);

            return amplitude;
        }

        /// <summary>
        /// Clears distance gain sizing points
        /// </summary>
        public void ClearDistanceGainSizingPoints()
        {
            _distanceGainSizing.ClearPoints();
        }

        /// <summary>
        /// Resets gain offset.
        /// </summary>
        public void ResetGainOffset()
        {
            _gainOffset.SetValue(0);
        }

        /// <summary>
        /// Updates single scan Dac/DGS factors
        /// </summary>
        /// <param name="output">Dgs output.</param>
        public void UpdateSscanFactors(IDistanceGainSizingOutput output)
        {
            var curvePoints = output.FullPathTimeCurve().ToList();
            var yCorrection = output.YCorrection;

            float[] amplification = GetAmplificationFactors(curvePoints, yCorrection);

            _dgsInfo.SetAmplificationFactors(amplification);
        }

        /// <summary>
        /// Sets distance amplitude correction curve
        /// </summary>
        public void SetDistanceAmplitudeCorrectionCurve(DistanceAmplitudeCorrection curve)
        {
            // Replaces the instance itself, so references taken earlier through
            // InternalDistanceAmplitudeCorrection or EditableDacCurve keep the old curve.
            _distanceAmplitudeCorrection = curve;
            _distanceAmplitudeCorrection.RaiseChanged();
        }
        #endregion Public Methods

    }
}
