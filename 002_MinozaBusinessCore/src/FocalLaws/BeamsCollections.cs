/*
 * Keeps one group's beam contexts, its group-level gates, its A-scan window and the computed beam
 * formation consistent with the data programming. UpdateContexts and ReconfigureCustomLaws write a
 * laws configuration to the data programming and rebuild the contexts through AddContext.
 * AddContext reuses a context whose offsets and angles still match approximately and creates a new
 * one otherwise. UpdateBusinessContexts then disposes the leftovers, swaps the collection,
 * rebuilds gates and beams, and refreshes A-scan start limits. Nested beams-update scopes share a
 * counter that defers beam recomputation and BeamFormationChanged until the outermost scope exits.
 * Gate rebuilds move event subscriptions from the old gate set to the new one.
 */
using BaseUtil.Net;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.BusinessCore.Volumetry;
using Minoza.Model;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;
using System.Collections.Generic;
using System.Linq;
using ContextGroupIndex = System.UInt32;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Dispose releases the contexts, the wrapped notification lock, the group gates and the A-scan
    /// window, in that order.
    /// </summary>
    internal sealed class BeamsCollections : IDisposable, IInternalBeamsCollections, IBeamsCollections
    {
        #region Constants

        /// <summary>
        /// Passed to BeamLegsGenerator as the minimum leg count, and used as the ray-tracing leg
        /// quantity for every probe type except dual, which gets one leg.
        /// </summary>
        public const uint MinimumBeamLegQuantity = 2;
        /// <summary>
        /// Range and point-quantity limits handed to the A-scan window while time-of-flight
        /// diffraction is active.
        /// </summary>
        private const long MaximumTimeOfFlightDiffractionRangeTenthOfNanoSecond = 1600000;
        private const uint MaximumTimeOfFlightDiffractionPointQuantity = 16000;
        /// <summary>
        /// Default width of the gate with ID 1 in time-of-flight diffraction mode, in tenths of
        /// nanoseconds.
        /// </summary>
        private const long DefaultTofdGateAWidthTenthOfNanoSecond = 40000;
        /// <summary>
        /// Subtracted from the given pcs value to place the gate start. For example, pcs 50000
        /// gives start 40000 and width 40000.
        /// </summary>
        private const long DefaultDiffPcsAndGateStartInTofd = 10000;

        #endregion

        #region Fields

        private readonly ConfigurationParameter _configParams;
        private readonly GroupIdentifier _groupId;
        private readonly NotificationLock _notificationLock;

        /// <summary>
        /// Last beam formation assigned through the BeamFormation property. It is read by
        /// CreateBeamConfiguration and RayTracingAccessor.Update.
        /// </summary>
        private BeamFormation _beamFormation;

        /// <summary>
        /// Taken from the laws configuration in UpdateContexts and passed to
        /// RayTracingAccessor.Update. ReconfigureCustomLaws leaves it unchanged.
        /// </summary>
        private FormationType _formationType;

        // Scope for any update to the contexts are sent to the backup and compare.
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;

        /// <summary>
        /// Scope wrapped around batched delay writes. It is also handed to every context and group
        /// gate, so their writes share it.
        /// </summary>
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        /// <summary>
        /// Scope held around beam-formation assignment and context rebuilds.
        /// </summary>
        private readonly ScopableDelegateFactory _pipelineConfigScopeGenerator;

        /// <summary>
        /// Depth of nested beams-update scopes. While it is above zero, the BeamFormation setter
        /// raises no event, and reaching zero on exit triggers a recompute.
        /// </summary>
        private int _beamsUpdateScopeCounter;
        /// <summary>
        /// Set on every scope entry and cleared after the outermost exit. It is therefore true at
        /// that exit, and the exit recompute runs with the A-scan end comparison switched off.
        /// </summary>
        private bool _inconditionalBeamsUpdate;

        // Scope for any update to the contexts (including context index).
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly IVelocity _specimenVelocity;
        private readonly Func<SynchronizationSource> _getAScanSynchronizationSource;
        private Specimen.Specimen _specimen;
        private readonly CalibrationState _calibrationState;
        private readonly IBoundedValue<double> _referenceAmplitude;

        /// <summary>
        /// Unscaled worst-case end copied from _cachedAScanEnd. UpdateBeamFormation reads its
        /// previous value to detect whether the end moved.
        /// </summary>
        private double _cachedAScanMaxEnd = -1e6;
        /// <summary>
        /// Last computed longest A-scan end in seconds. It is reused when GetWorstCaseConfiguredEnd
        /// is called with true.
        /// </summary>
        private double _cachedAScanEnd = -1e6;
        /// <summary>
        /// Multiplies the worst-case end returned to callers. The default of 1 leaves it unchanged.
        /// </summary>
        private double _ascanRangeScalingForLegsDisplay = 1;

        /// <summary>
        /// Passed to RayTracingAccessor.Update on every beam recompute. It starts as an empty list.
        /// </summary>
        public IEnumerable<Point> FocalizationPoints;
        /// <summary>
        /// Its Skew sets the contexts' minimum index offset. It is replaced by
        /// UpdateBeamFormation(IProbePositioning).
        /// </summary>
        private IProbePositioning _probePositioning;
        /// <summary>
        /// State handed to context setups and group gates. OnStateChanged replaces it and forwards
        /// it to gates only.
        /// </summary>
        private State _state;

        /// <summary>
        /// True while a batch writes delays or setups to many contexts.
        /// OnContextInternalBeamDelayChanged then skips its per-context start-limit update, so one
        /// update runs after the batch.
        /// </summary>
        private bool _isLoopingContexts;

        #endregion Fields

        /// <summary>
        /// Stores the shared collaborators and creates the context collection, gate collection,
        /// ray-tracing accessor, reference-context bound and A-scan window. No contexts or gates
        /// exist until InitializeOneContext, UpdateContexts or InitializeGates runs.
        /// </summary>
        public BeamsCollections(ConfigurationParameter configParams,
            GroupIdentifier groupId,
            DeviceCapabilities deviceCapabilities,
            INotificationLock notificationLock,
            ScopableDelegateFactory pipelineConfigScopeGenerator,
            IVelocity specimenVelocity,
            Specimen.Specimen specimen,
            Func<SynchronizationSource> getAScanSynchronizationSource,
            IBeamPositioningFactory beamPositioningFactory,
            BackupAndCompareGenerator backupAndCompareGenerator,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            CalibrationState calibrationState,
            IBoundedValue<double> referenceAmplitude,
            PhasedArrayConventionalContextGroup group,
            State state,
            IProbePositioning probePositioning)
        {
            _configParams = configParams;
            _groupId = groupId;
            _deviceCapabilities = deviceCapabilities;
            // Every context, the context collection and ReferenceContextId share this single
            // wrapper. Dispose releases it.
            _notificationLock = new NotificationLock(notificationLock);
            _pipelineConfigScopeGenerator = pipelineConfigScopeGenerator;
            _backupAndCompareGenerator = backupAndCompareGenerator;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _specimenVelocity = specimenVelocity;
            _specimen = specimen;
            _getAScanSynchronizationSource = getAScanSynchronizationSource;
            BeamPositioningFactory = beamPositioningFactory;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            _referenceAmplitude = referenceAmplitude;
            _state = state;
            Contexts = new ContextCollection(_notificationLock);
            // Each scope created here calls OnBeamsUpdateEntry when it begins and
            // OnBeamsUpdateExit when it is disposed.
            BeamsUpdateScopeGenerator = new ScopableDelegateFactory(() =>
                new ScopeWrapper(OnBeamsUpdateEntry, OnBeamsUpdateExit));
            _calibrationState = calibrationState;
            GateCollection = new GateCollection<ContextGroupGate>();
            FocalizationPoints = new List<Point>();
            RayTracingAccessor = new RayTracingAccessor();
            _probePositioning = probePositioning;

            // Marks the leg quantity as read-only under the group ray-tracing constraint field.
            StateConstraintUtility.SetReadOnlyFor(_configParams.DataProgramming.Capabilities.Constraints,
                RayTracingAccessor.LegQuantity, ConstraintField.GroupRayTracing);

            // Starts with bounds 0 to 0 and value 0. UpdateBusinessContexts widens the maximum to
            // the context count minus one.
            ReferenceContextId = new BoundedValueBuilder<int>()
            {
                NotificationLock = _notificationLock
            }.SetFullBoundary(0, 0).SetValue(0).BuildResult(nameof(ReferenceContextId));

            // The lambdas read the fields at call time, so a later SetSpecimen is seen by line
            // segment creation.
            var lineSegmentsFactory = new LineSegmentsFactory(() => _specimen, () => BeamPositioningFactory);
            // The angle callback uses the first context's refracted angle, or 0 while the
            // collection is empty.
            AScanWindow = new AScanWindowForGroup(_configParams,
                _groupId,
                () => Contexts.Count > 0 ? Contexts[0].BeamPositioning.RefractedAngle : 0,
                _deviceCapabilities,
                Contexts, 
                dataPipelineScopeableFactory,
                _pipelineConfigScopeGenerator,
                BeamsUpdateScopeGenerator,
                lineSegmentsFactory,
                group
            );
        }

        public event EventHandler BeamFormationChanged;
        public event EventHandler GateCollectionChanged;
        public event GatesEnabledChangedHandler GatesEnabledChanged;

        #region Properties

        public ContextCollection Contexts { get; }

        /// <summary>
        /// Reference beam index, to avoid confusion for the beam to display the color, or the ref
        /// beam amplitude
        /// </summary>
        public BoundedValue<int> ReferenceContextId { get; }

        public AScanWindowForGroup AScanWindow { get; }

        public GateCollection<ContextGroupGate> GateCollection { get; }
        public IBeamPositioningFactory BeamPositioningFactory { get; }

        public ChoiceValue<RectificationType> RectificationType { get; set; }

        /// <summary>
        /// Begins a scope to prevent each update by raising the beam formation event.
        /// </summary>
        public ScopableDelegateFactory BeamsUpdateScopeGenerator { get; }

        public RayTracingAccessor RayTracingAccessor { get; }

        /// <summary>
        /// Inside a beams-update scope the setter stores the value silently. OnBeamsUpdateExit
        /// decrements the counter to zero before recomputing, so that final assignment raises
        /// BeamFormationChanged.
        /// </summary>
        public BeamFormation BeamFormation
        {
            get => _beamFormation;
            set
            {
                using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
                {
                    _beamFormation = value;
                }

                if (_beamsUpdateScopeCounter == 0)
                {
                    BeamFormationChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public NotificationLock NotificationLock => _notificationLock;

        public State CurrentState => _state;
        public ICalibrationState CalibrationState => _calibrationState;

        public IAScanWindow InternalAScanWindow => AScanWindow;
        internal IBeamSpreadUpdater BeamSpreadUpdater
        {
            get => RayTracingAccessor.BeamSpreadUpdater;
            set => RayTracingAccessor.BeamSpreadUpdater = value;
        }

        internal FormationType FormationType
        {
            get => _formationType;
            set => _formationType = value;
        }

        #endregion

        /// <summary>
        /// Looks up by context ID through the collection indexer.
        /// </summary>
        public Context GetContext(uint contextId)
        {
            return Contexts[contextId];
        }

        /// <summary>
        /// Scopes nest. Only disposing the outermost one recomputes the beam formation.
        /// </summary>
        public IDisposable GetScopedBeamsUpdate()
        {
            return BeamsUpdateScopeGenerator.GetScopeFromAccessor();
        }

        /// <summary>
        /// Builds a single context from law 0's primary offset, refracted angle and skew, with a
        /// secondary offset of 0. Gates, beam formation and ReferenceContextId are not refreshed
        /// here.
        /// </summary>
        public void InitializeOneContext()
        {
            var contextPrimaryOffset = _configParams.DataProgramming.GetBeamPrimaryOffset(_groupId, 0);
            var contextRefractedAngle = _configParams.DataProgramming.GetBeamAngle(_groupId, 0);
            var contextSkewAngle = _configParams.DataProgramming.GetBeamSkewAngle(_groupId, 0);
            // Existing contexts are detached and disposed before the swap.
            DisposeContexts(Contexts.Values);
            Contexts.Swap(new[]{new KeyValuePair<ContextGroupIndex, Context>(0, 
                CreateContext(0, contextPrimaryOffset, 0, contextRefractedAngle, contextSkewAngle))});
        }

        /// <summary>
        /// Passes the group's shared scope factories and lock, so the new context's writes join the
        /// group's backup-and-compare, pipeline and beams-update scopes.
        /// </summary>
        public Context CreateContext(uint contextId, IInternalBeamPositioning beamPositioning)
        {
            return new Context(_configParams,
                contextId,
                _groupId,
                _dataPipelineScopeableFactory,
                _backupAndCompareGenerator,
                beamPositioning,
                // Bug with Velocity when dependency is used.
                // The use of anonymous method ensure to get the latest velocity available. A closure for a variable could be more appropriate.
                () => _specimenVelocity.TotalVelocity.Value,
                _getAScanSynchronizationSource,
                _setupChangedEventRaiser,
                _pipelineConfigScopeGenerator,
                BeamsUpdateScopeGenerator,
                _calibrationState,
                _notificationLock,
                _deviceCapabilities,
                _referenceAmplitude);
        }

        /// <summary>
        /// Keys each configuration by context ID. Dictionary.Add throws if two contexts share an
        /// ID.
        /// </summary>
        public Dictionary<ContextGroupIndex, BeamConfiguration> CreateBeamConfigurationForEachContext()
        {
            var beamConfigurationList = new Dictionary<uint, BeamConfiguration>();
            foreach (var context in Contexts.Values)
            {
                var beamConfig = CreateBeamConfiguration(context);
                if (DiagnosticSingleton.Instance.Logger.IsEnabled)
                {
                    DiagnosticSingleton.Instance.Logger.LogInformation(beamConfig.ToString(), nameof(CreateBeamConfigurationForEachContext));
                }
                beamConfigurationList.Add(context.ID, beamConfig);
            }

            return beamConfigurationList;
        }
        
        /// <summary>
        /// Gets the tof for longest ascan window for the longest locations in the table.
        /// Last start position (for the ascan configured) + Range
        /// </summary>
        /// <param name="usedCachedAScanEnd"></param>
        public double GetWorstCaseConfiguredEnd(bool usedCachedAScanEnd = false)
        {
            if (!usedCachedAScanEnd)
            {
                // Apply to the cached end start value only if the calculation is required (usedCachedAScanEnd is false or
                // default value)
                _cachedAScanEnd = GetLongestAscanEndInSecondsInElementTime();
            }

            _cachedAScanMaxEnd = _cachedAScanEnd;
            return AdjustAScanEndForLegsDisplay(_cachedAScanMaxEnd);
        }

        /// <summary>
        /// Enable the gate events after that all gate's properties are created.
        /// </summary>
        /// <param name="gate"></param>
        public void EnableGateEvents(ContextGroupGate gate)
        {
            gate.EnabledChanged += OnGateIsEnabledChanged;
            gate.EventTypeChanged +=OnGateEventTypeChanged;
        }

        /// <summary>
        /// Remove all events subscribed to OnGateIsEnabledChanged
        /// </summary>
        /// <param name="gate"></param>
        public void DisableGateEvents(ContextGroupGate gate)
        {
            gate.EnabledChanged -= OnGateIsEnabledChanged;
            gate.EventTypeChanged -= OnGateEventTypeChanged;
        }

        /// <summary>
        /// Rebuilds one group gate per gate index, from 0 to the capability maximum minus one. Each
        /// group gate wraps the gate at that index from every context, in collection order, along
        /// with each context's refracted angle. A maximum of zero or less leaves the current
        /// collection untouched.
        /// </summary>
        public void UpdateGates()
        {
            var gateIndexMax = (int)_configParams.DataProgramming.Capabilities.GetGateMaxQuantity();
            if (gateIndexMax <= 0)
            {
                return;
            }

            var newGateCollection = new Dictionary<uint, ContextGroupGate>();
            // Creating gates inside a beams-update scope defers the beam recompute until the loop
            // ends.
            using (GetScopedBeamsUpdate())
            {
                // GateId are zero-based uint
                for (var gateIndex = 0; gateIndex < gateIndexMax; gateIndex++)
                {
                    // Every context must expose at least gateIndexMax gates, because each is
                    // indexed directly.
                    var contextGates = Contexts.Values
                        .Select(context => context.Gates[gateIndex])
                        .ToList();

                    var newGate = new ContextGroupGate(contextGates,
                        _configParams,
                        _dataPipelineScopeableFactory,
                        _groupId,
                        Contexts.Values.Select(c => c.BeamPositioning.RefractedAngle).ToList(),
                        // Bug with Velocity when dependency is used.
                        // The use of anonymous method ensure to get the latest velocity available. A closure for a variable could be more appropriate.
                        () => _specimenVelocity.TotalVelocity.Value,
                        _setupChangedEventRaiser,
                        _state);

                    // The read-only flags carry over from the old gate with the same ID. The new
                    // gate keeps its own configuration type value. InitializeGates empties the
                    // collection first, so no flags carry over on that path.
                    if (GateCollection.Count != 0)
                    {
                        newGate.InternalSetEnabledReadOnly(GateCollection[newGate.ID].IsEnabled.IsReadOnly);
                        newGate.InternalSetConfigurationType(newGate.ConfigurationType.Value,
                            GateCollection[newGate.ID].ConfigurationType.IsReadOnly);
                    }

                    EnableGateEvents(newGate);

                    newGateCollection.Add(newGate.ID, newGate);
                }
            }

            // The swap runs after the scope exit, so the beam recompute sees the old gate set.
            SwapGateCollection(newGateCollection);
        }

        /// <summary>
        /// Delays are converted to microseconds before they are stored. Each key must be an
        /// existing context index. Per-context start-limit updates are suppressed during the loop,
        /// and one update runs after it.
        /// </summary>
        public void SetMultipleBeamDelays(IReadOnlyDictionary<ContextGroupIndex, double> beamDelaysDictionary,
            UnitType unitOfDelays)
        {
            // The try/finally clears the flag even when a conversion or write throws. The
            // start-limit update after it runs only when the loop succeeds.
            _isLoopingContexts = true;
            try
            {
                using (_dataPipelineScopeableFactory.GetScopeFromAccessor())
                {
                    // Backup-and-compare scope keyed by the group identifier, covering all delay
                    // writes as one batch.
                    using (_backupAndCompareGenerator.GetScopeFromAccessor(_groupId.Identifier))
                    {
                        foreach (var beamDelay in beamDelaysDictionary)
                        {
                            var beamIndex = beamDelay.Key;
                            var delay = beamDelay.Value;
                            // Example: 2000 in nanoseconds is stored as 2 microseconds.
                            var convertedValue = UnitUtils.Convert(delay, unitOfDelays, UnitType.Microsecond);
                            Contexts[beamIndex].BeamDelay = convertedValue;
                        }
                    }
                }
            }
            finally
            {
                _isLoopingContexts = false;
            }

            AScanWindow.UpdateAScanStartLimits();
        }

        /// <summary>
        /// Walks IDs 0 to Count-1, so it assumes contiguous IDs. The flag is not set here, so any
        /// InternalBeamDelayChanged this raises reaches the start-limit update once per context.
        /// </summary>
        public void ZeroAllBeamDelays()
        {
            for (uint contextIndex = 0; contextIndex < Contexts.Count; contextIndex++)
            {
                Contexts[contextIndex].SetBeamDelay(0);
            }
        }

        /// <summary>
        /// With the collection emptied, UpdateGates builds fresh gates without copying read-only
        /// flags.
        /// </summary>
        public void InitializeGates()
        {
            GateCollection.Clear();
            UpdateGates();
        }

        /// <summary>
        /// Constraints stay disabled for the whole method. Each setup is matched to its context by
        /// ID. The pipeline and beams-update scopes make the beam formation recompute once, when
        /// the inner scope exits.
        /// </summary>
        public void ApplyContextSetups(List<ContextSetup> contextSetups, SizingType sizingType)
        {
            using (StateConstraintUtility.DisableConstraintsScope(_configParams))
            {
                _isLoopingContexts = true;
                try
                {
                    using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
                    {
                        using (BeamsUpdateScopeGenerator.GetScopeFromAccessor())
                        {
                            // Setups are applied in list order, and _isLoopingContexts suppresses
                            // per-context start-limit updates during the loop.
                            foreach (var contextSetup in contextSetups)
                            {
                                var context = GetContext(contextSetup.ID);
                                context.ApplySetup(contextSetup, sizingType, _state);
                            }
                        }
                    }
                }
                finally
                {
                    _isLoopingContexts = false;
                }

                // Runs after the loop, so limits are computed from every context's new values.
                AScanWindow.UpdateAScanStartLimits();

                // Group gates re-read their values, and the gates they may be synchronized on,
                // after the per-context setups have written the data programming.
                foreach (var gate in GateCollection.Values)
                {
                    gate.UpdateAvailableSynchronizationSources();
                    gate.UpdateValuesFromDataProgramming();
                }
            }
        }

        /// <summary>
        /// Only group-gate handlers are detached here. Context delay handlers are managed by
        /// DisposeContexts and UpdateBusinessContexts.
        /// </summary>
        public void UnsubscribeContextsEvents()
        {
            FreeGates();
        }

        /// <summary>
        /// Order matters. Gate handlers are detached first, the laws are written to the data
        /// programming, then contexts are rebuilt against the new programming.
        /// UpdateBusinessContexts runs inside all three scopes, and the beam formation is
        /// recomputed again when the beams-update scope exits.
        /// </summary>
        public void UpdateContexts(LawsConfiguration lawsConfiguration)
        {
            UnsubscribeContextsEvents();

            using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
            {
                using (BeamsUpdateScopeGenerator.GetScopeFromAccessor())
                {
                    using (_backupAndCompareGenerator.GetScopeFromAccessor(_groupId.Identifier))
                    {
                        var newContextList = new List<Context>();
                        var beamPositionings = new List<IBeamPositioning>();

                        var lawCount = lawsConfiguration.LawCount;
                        _formationType = lawsConfiguration.FormationType;

                        // The video filter is read before applying the laws and written back
                        // afterwards, so applying the laws leaves it as it was.
                        var filterInfo = _configParams.DataProgramming.Configuration.AScan.GetVideoFilter(_groupId);

                        _configParams.DataProgramming.Configuration.ApplyLawsConfiguration(lawsConfiguration);

                        _configParams.DataProgramming.Configuration.AScan.SetVideoFilter(_groupId, filterInfo);
                        // The programmed range cache is refilled after the laws are applied.
                        _configParams.DataProgramming.Configuration.AScan.FillProgrammedAScanRangeCache(_groupId);

                        // Copy of the current contexts. AddContext removes each reused entry, so
                        // only discarded contexts remain to be disposed.
                        var backUpContextList = new Dictionary<ContextGroupIndex, Context>(Contexts);

                        for (var contextIndex = 0; contextIndex < lawCount; contextIndex++)
                        {
                            var law = lawsConfiguration.Laws[contextIndex];
                            AddContext((uint)contextIndex, law, backUpContextList, newContextList, beamPositionings);
                        }

                        // Dual probes get one leg. Other probes are set to the minimum only when
                        // the value differs, which avoids a redundant write.
                        if (lawsConfiguration.Probe.ProbeType == ProbeType.Dual)
                        {
                            RayTracingAccessor.SetLegQuantity(1);
                        }
                        else
                        {
                            if (RayTracingAccessor.LegQuantity.Value != (int)MinimumBeamLegQuantity)
                            {
                                RayTracingAccessor.SetLegQuantity((int)MinimumBeamLegQuantity);
                            }
                        }

                        UpdateBusinessContexts(backUpContextList, newContextList, beamPositionings, lawCount);
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies the currently applied laws with both pulser and receiver element offsets set
        /// to elementOffset, then rebuilds contexts the same way UpdateContexts does. Formation
        /// type and leg quantity are left as they are.
        /// </summary>
        public void ReconfigureCustomLaws(uint elementOffset)
        {
            UnsubscribeContextsEvents();

            using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
            {
                using (BeamsUpdateScopeGenerator.GetScopeFromAccessor())
                {
                    using (_backupAndCompareGenerator.GetScopeFromAccessor(_groupId.Identifier))
                    {
                        var newContextList = new List<Context>();
                        var beamPositionings = new List<IBeamPositioning>();

                        // get the applied LawsConfiguration
                        var currentLawsConfiguration = _configParams.DataProgramming.Configuration.GetAppliedLawsConfiguration(_groupId);

                        //Change the element offset
                        currentLawsConfiguration.PulserElementOffset = elementOffset;
                        currentLawsConfiguration.ReceiverElementOffset = elementOffset;

                        // Law count from the re-applied configuration drives the rebuild loop and
                        // the reference-context maximum.
                        var lawCount = currentLawsConfiguration.LawCount;

                        var filterInfo = _configParams.DataProgramming.Configuration.AScan.GetVideoFilter(_groupId);

                        _configParams.DataProgramming.Configuration.ApplyLawsConfiguration(currentLawsConfiguration);

                        _configParams.DataProgramming.Configuration.AScan.SetVideoFilter(_groupId, filterInfo);
                        // Same filter preservation and cache refill as in UpdateContexts.
                        _configParams.DataProgramming.Configuration.AScan.FillProgrammedAScanRangeCache(_groupId);

                        var backUpContextList = new Dictionary<ContextGroupIndex, Context>(Contexts);                      

                        for (var contextIndex = 0; contextIndex < lawCount; contextIndex++)
                        {
                            var law = currentLawsConfiguration.Laws[contextIndex];
                            AddContext((uint)contextIndex, law, backUpContextList, newContextList, beamPositionings);
                        }

                        UpdateBusinessContexts(backUpContextList, newContextList, beamPositionings, lawCount);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the resolution to every context's beam positioning.
        /// </summary>
        public void UpdateScanOffsetResolution(double scanOffsetResolution)
        {
            foreach (var context in Contexts.Values)
            {
                context.InternalBeamPositioning.SetScanOffsetResolution(scanOffsetResolution);
            }
        }

        /// <summary>
        /// backupContexts holds only contexts that AddContext did not reuse, and beamPositionings
        /// is in the same order as newContextList. Beams are generated after the swap, so the
        /// worst-case end is computed from the new contexts.
        /// </summary>
        private void UpdateBusinessContexts(Dictionary<ContextGroupIndex, Context> backupContexts,
            IEnumerable<Context> newContextList, IEnumerable<IBeamPositioning> beamPositionings, int contextQuantity)
        {
            DisposeContexts(backupContexts.Values);

            Contexts.Swap(newContextList.ToDictionary(c => c.ID, c => c));

            // The worst-case end is recomputed here rather than taken from the cache.
            var currentBeamFormation = 
                BeamLegsGenerator.GenerateBeamFormation(beamPositionings, _specimen, GetWorstCaseConfiguredEnd(), _specimenVelocity.TotalVelocity.Value, MinimumBeamLegQuantity);

            using (_notificationLock.GetLockedScope())
            {
                // Example: 16 laws give a maximum of 15. Zero laws give -1.
                ReferenceContextId.Maximum = contextQuantity - 1;

                // Gates are rebuilt from the swapped contexts so each group gate wraps the new
                // per-context gates.
                UpdateGates();

                // Callers hold a beams-update scope, so no event fires here. The outermost scope
                // exit recomputes and raises it.
                BeamFormation = new BeamFormation(currentBeamFormation);
            }

            AScanWindow.UpdateAScanStartLimits();

            // DisposeContexts detached this handler only from the discarded contexts; reused ones
            // still hold it. It is removed and attached again here to every context in the new
            // set, so each holds exactly one subscription.
            foreach (var context in Contexts.Values)
            {
                context.InternalBeamDelayChanged -= OnContextInternalBeamDelayChanged;
                context.InternalBeamDelayChanged += OnContextInternalBeamDelayChanged;
            }

            // The minimum index offset is refreshed from the stored probe skew for the new
            // contexts.
            Contexts.UpdateMinimumIndexOffset(_probePositioning.Skew);
        }

        /// <summary>
        /// Raises BeamFormationChanged directly, whatever the beams-update scope counter.
        /// </summary>
        public void UpdateGatesSynchronizationSources()
        {
            foreach (var context in Contexts.Values)
            {
                context.UpdateGatesSynchronizationSources();
            }

            AScanWindow.UpdateAScanStartLimits();

            // Raise by internal beam formation aswell
            BeamFormationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Contexts are released before the lock they share. Gates and the A-scan window follow.
        /// </summary>
        public void Dispose()
        {
            DisposeContexts(Contexts.Values);
            _notificationLock?.Dispose();
            DisposeContextGroupGates();
            AScanWindow?.Dispose();
        }

        /// <summary>
        /// Stores the new positioning, refreshes the minimum index offset from its skew, then
        /// forces a full beam recompute.
        /// </summary>
        public void UpdateBeamFormation(IProbePositioning probePositioning)
        {
            _probePositioning = probePositioning;
            Contexts.UpdateMinimumIndexOffset(_probePositioning.Skew);
            UpdateBeamFormation(false);
        }

        /// <summary>
        /// Only group gates receive the new state here. Contexts get it on their next ApplySetup.
        /// </summary>
        public void OnStateChanged(State state)
        {
            _state = state;

            foreach (var gate in GateCollection.Values)
            {
                gate.OnStateChanged(_state);
            }
        }

        /// <summary>
        /// The handler is created with this collection as its target, along with the selected
        /// context ID and the enter and exit callbacks.
        /// </summary>
        public IDisposable GetContextInversionHandler(bool shouldApplyInversion, Action postEnterScope,
            Action preExitScope, IValueProperty<int> selectedContextId)
        {
            return ContextInversionHandler.Factory.Create(shouldApplyInversion, postEnterScope, preExitScope,
                selectedContextId, this);
        }

        /// <summary>
        /// Same as the other overload, with the wedge-orientation flag also passed to the factory.
        /// </summary>
        public IDisposable GetContextInversionHandler(bool wedgeOrientationChanged, bool shouldApplyInversion,
            Action postEnterScope, Action preExitScope, IValueProperty<int> selectedContextId)
        {
            return ContextInversionHandler.Factory.Create(wedgeOrientationChanged, shouldApplyInversion,
                postEnterScope, preExitScope, selectedContextId, this);
        }

        /// <summary>
        /// The gate with ID 1 gets the default window when pcs is given, plus a read-only
        /// sound-path configuration. Every other gate is disabled. UpdateGates then rebuilds the
        /// group gates and copies these read-only flags. Finally, sampling is fixed at 1 and the
        /// range limit override is applied.
        /// </summary>
        internal void ActivateTofd(double? pcsInTenthOfNanoSecond = null)
        {
            foreach (var gate in GateCollection.Values)
            {
                if (gate.ID == 1)
                {
                    InitializeDefaultGateAForTofd(gate, pcsInTenthOfNanoSecond);
                    gate.InternalSetConfigurationType(GateConfigurationType.SoundPath, true);
                }
                else
                {
                    gate.InternalSetDisabled();
                }
            }

            UpdateGates();

            AScanWindow.SetSamplingRatio(1);

            AScanWindow.ActivateRangeLimitOverride(MaximumTimeOfFlightDiffractionRangeTenthOfNanoSecond,
                MaximumTimeOfFlightDiffractionPointQuantity);
        }

        /// <summary>
        /// A null pcs leaves the gate unchanged. The gate is disabled before its enabled flag is
        /// made writable and its window is placed.
        /// </summary>
        private static void InitializeDefaultGateAForTofd(ContextGroupGate gate, double? pcsInTenthOfNanoSecond)
        {
            if (!pcsInTenthOfNanoSecond.HasValue)
            {
                return;
            }

            gate.InternalSetDisabled();
            gate.InternalSetEnabledReadOnly(false);
            gate.CscanWindow.SetInTime((long)pcsInTenthOfNanoSecond.Value - DefaultDiffPcsAndGateStartInTofd,
                DefaultTofdGateAWidthTenthOfNanoSecond);
        }

        /// <summary>
        /// Every gate is enabled, then RestoreDefaultGateEnable switches off IDs 2 and 0. That
        /// leaves ID 1 enabled with the Peak event type, before the gates are rebuilt and automatic
        /// sampling is restored.
        /// </summary>
        internal void DeactivateTofd()
        {
            foreach (var gate in GateCollection.Values)
            {
                gate.InternalSetEnabled();
            }

            RestoreDefaultGateEnable();

            UpdateGates();

            AScanWindow.SetSamplingRatioToAutomatic();
            AScanWindow.DeactivateRangeLimitOverride();
        }

        /// <summary>
        /// Requires gates keyed 0, 1 and 2 in the collection.
        /// </summary>
        private void RestoreDefaultGateEnable()
        {
            GateCollection[1].EventType = GateEventType.Peak;
            GateCollection[2].IsEnabled.Value = false;
            GateCollection[0].IsEnabled.Value = false;
        }

        /// <summary>
        /// Constraints are disabled so every gate can be forced to main-bang synchronization.
        /// </summary>
        internal void DeactivateGatesSynchronization()
        {
            using (StateConstraintUtility.DisableConstraintsScope(_configParams))
            {
                foreach (var gate in GateCollection.Values)
                {
                    gate.InternalSetSynchronizationSource(SynchronizationSource.CreateMainBang());
                }
            }
        }

        /// <summary>
        /// No-op if no gate with ID 0 exists.
        /// </summary>
        internal void EnableGateI()
        {
            using (StateConstraintUtility.DisableConstraintsScope(_configParams))
            {
                var gateI = GateCollection.Values.FirstOrDefault(g => g.ID == 0);
                gateI?.InternalSetEnabled();
            }
        }

        /// <summary>
        /// Assigns new specimen
        /// </summary>
        /// <param name="specimen"></param>
        internal void SetSpecimen(Specimen.Specimen specimen)
        {
            _specimen = specimen;
        }

        /// <summary>
        /// Add a new context
        /// if the beam positioning is unchanged, reuse the existing context
        /// else, create a new beam positioning and a new context.
        /// </summary>
        private void AddContext(uint contextId, LawConfiguration law,
            IDictionary<uint, Context> backupContexts, ICollection<Context> newContextList,
            ICollection<IBeamPositioning> newBeamPositionList)
        {
            var primaryOffset = law.PrimaryOffset;
            var secondaryOffset = law.SecondaryOffset;
            var refractedAngle = law.RefractedAngle;
            var skewAngle = law.BeamSkewAngle;

            AddContext(contextId, backupContexts, newContextList, newBeamPositionList, new ContextInfo(primaryOffset, secondaryOffset, refractedAngle, skewAngle));
        }

        /// <summary>
        /// A context is reused only when its ID exists, its positioning is not null, and both
        /// offsets and both angles match approximately. A reused context is removed from the backup
        /// so it is not disposed. Otherwise a new positioning and context are created, and the old
        /// context with that ID stays in the backup for disposal.
        /// </summary>
        private void AddContext(uint contextId, IDictionary<uint, Context> backupContexts,
            ICollection<Context> newContextList, ICollection<IBeamPositioning> newBeamPositionList, ContextInfo contextInfo)
        {
            IInternalBeamPositioning beamPositioning = null;
            // Check if context still exist
            if (backupContexts.TryGetValue(contextId, out var context))
            {
                beamPositioning = context.InternalBeamPositioning;
                if (beamPositioning == null ||
                    !AreBeamPositioningOffsetEquals(beamPositioning, contextInfo.PrimaryOffset, contextInfo.SecondaryOffset) ||
                    !AreBeamPositioningAnglesEquals(beamPositioning, contextInfo.BeamRefractedAngle, contextInfo.BeamSkewAngle))
                {
                    context = null;
                }
            }

            if (context != null)
            {
                backupContexts.Remove(contextId);
            }
            else
            {
                // The law have changed or not exist
                beamPositioning = BeamPositioningFactory.Create(_groupId, contextInfo.PrimaryOffset, contextInfo.SecondaryOffset,
                    contextInfo.BeamRefractedAngle, contextInfo.BeamSkewAngle, _setupChangedEventRaiser);

                context = CreateContext(contextId, beamPositioning);
            }

            // Both lists are appended together, so index i of the positionings belongs to context
            // i.
            newBeamPositionList.Add(beamPositioning);
            newContextList.Add(context);
        }

        /// <summary>
        /// Both offsets must match within the tolerance of AreApproximatelyEqual.
        /// </summary>
        private static bool AreBeamPositioningOffsetEquals(IBeamPositioning beamPositioning, double expectedPrimaryOffset, double expectedSecondaryOffset)
        {
            return beamPositioning.BeamPrimaryOffset.AreApproximatelyEqual(expectedPrimaryOffset) && beamPositioning.BeamSecondaryOffset.AreApproximatelyEqual(expectedSecondaryOffset);
        }

        /// <summary>
        /// Both refracted and skew angles must match within the same approximate tolerance.
        /// </summary>
        private static bool AreBeamPositioningAnglesEquals(IInternalBeamPositioning beamPositioning, double expectedRefracted, double expectedSkew)
        {
            return beamPositioning.BeamRefractedAngle.AreApproximatelyEqual(expectedRefracted) && beamPositioning.BeamSkewAngle.AreApproximatelyEqual(expectedSkew);
        }

        /// <summary>
        /// Null entries are skipped. The delay handler is detached before disposal so a disposed
        /// context no longer triggers start-limit updates.
        /// </summary>
        private void DisposeContexts(IEnumerable<Context> contexts)
        {
            foreach (var context in contexts)
            {
                if (context != null)
                {
                    context.InternalBeamDelayChanged -= OnContextInternalBeamDelayChanged;
                }

                context?.Dispose();
            }
        }

        /// <summary>
        /// Skipped during batch writes, whose callers run one update afterwards.
        /// </summary>
        private void OnContextInternalBeamDelayChanged(object sender, EventArgs args)
        {
            if (_isLoopingContexts)
            {
                return;
            }
            AScanWindow.UpdateAScanStartLimits();
        }

        /// <summary>
        /// Throws if no specimen is set. The previous unscaled end is captured before
        /// GetWorstCaseConfiguredEnd overwrites it. With true, the cached end is reused and the
        /// method returns early when it matches approximately. One beam is generated per context ID
        /// from 0 to Count-1.
        /// </summary>
        private void UpdateBeamFormation(bool ignoreIfAScanEndDidNotChange)
        {
            _specimen.ThrowIfNull(nameof(_specimen));
            var contextQuantity = Contexts.Count;
            var currentBeamFormation = new List<Beam>();
            var cachedMaxEnd = _cachedAScanMaxEnd;
            var aScanMaxEnd = GetWorstCaseConfiguredEnd(ignoreIfAScanEndDidNotChange);
            if (ignoreIfAScanEndDidNotChange && aScanMaxEnd.AreApproximatelyEqual(cachedMaxEnd))
            {
                return;
            }

            var velocity = _specimenVelocity.TotalVelocity.Value;

            for (uint contextIndex = 0; contextIndex < contextQuantity; contextIndex++)
            {
                var beamLawInformation = Contexts[contextIndex].BeamPositioning;

                var currentBeam = BeamLegsGenerator.GenerateBeam(beamLawInformation, _specimen,
                    aScanMaxEnd, velocity, MinimumBeamLegQuantity);

                currentBeamFormation.Add(currentBeam);
            }

            BeamFormation = new BeamFormation(currentBeamFormation);

            // Update ray tracing segment number (if any)
            var lawsConfiguration = _configParams.DataProgramming.Configuration.GetAppliedLawsConfiguration(_groupId);
            // The focusing depths are null when no laws configuration is applied.
            var focusingDepthList = lawsConfiguration?.Laws.Select(lawInformation => lawInformation.FocusingDepth);
            RayTracingAccessor.Update(BeamFormation, _formationType, _specimen, focusingDepthList, FocalizationPoints,_probePositioning);
        }

        /// <summary>
        /// The flag is set on every entry, including nested ones.
        /// </summary>
        private void OnBeamsUpdateEntry()
        {
            _inconditionalBeamsUpdate = true;
            _beamsUpdateScopeCounter++;
        }

        /// <summary>
        /// Only the outermost exit recomputes. The counter is already zero when the BeamFormation
        /// setter runs, so the event fires.
        /// </summary>
        private void OnBeamsUpdateExit()
        {
            if (--_beamsUpdateScopeCounter == 0)
            {
                UpdateBeamFormation(!_inconditionalBeamsUpdate);
                _inconditionalBeamsUpdate = false;
            }
        }

        /// <summary>
        /// Detaches the enabled and event-type handlers from every current group gate.
        /// </summary>
        private void FreeGates()
        {
            foreach (var gate in GateCollection.Values)
            {
                DisableGateEvents(gate);
            }
        }

        /// <summary>
        /// Swap GateCollection property with newGateCollection and throw events
        /// </summary>
        /// <param name="newGateCollection">New gates indexed by gate ID</param>
        private void SwapGateCollection(IEnumerable<KeyValuePair<uint, ContextGroupGate>> newGateCollection)
        {
            UnsubscribeFromGroupGateEvents();

            UnsubscribeToGateIToStartInTimeChangedEvent();

            DisposeContextGroupGates();

            GateCollection.Swap(newGateCollection);

            SubscribeToGroupGateEvents();

            GateCollectionChanged?.Invoke(this, EventArgs.Empty);

            SubscribeGateIToStartInTimeChangedEvent();
        }

        /// <summary>
        /// Targets the gate at key 0, when any gate exists.
        /// </summary>
        private void UnsubscribeToGateIToStartInTimeChangedEvent()
        {
            if (GateCollection.Count > 0)
            {
                GateCollection[0].CscanWindow.StartInTime.ValueChanged -= OnGateIStartInTimeValueChanged;
            }
        }

        /// <summary>
        /// Attached after the swap, so only the new gate at key 0 drives A-scan start updates.
        /// </summary>
        private void SubscribeGateIToStartInTimeChangedEvent()
        {
            if (GateCollection.Count > 0)
            {
                GateCollection[0].CscanWindow.StartInTime.ValueChanged += OnGateIStartInTimeValueChanged;
            }
        }

        /// <summary>
        /// Subscribe to both gate start and range events, and just to notify to user interface that
        /// gate geometry and/or position have changed
        /// </summary>
        private void SubscribeToGroupGateEvents()
        {
            foreach (var gate in GateCollection.Values)
            {
                gate.CscanWindow.RangeInTime.ValueChanged += NotifyGatesChanged;
                gate.CscanWindow.StartInTime.ValueChanged += NotifyGatesChanged;
            }
        }

        /// <summary>
        /// Any start or range change on any group gate raises the collection's own gates-changed
        /// notification.
        /// </summary>
        private void NotifyGatesChanged(object sender, EventArgs e)
        {
            GateCollection.NotifyGatesChanged();
        }

        /// <summary>
        /// Unsubscribe from gate start and range events
        /// </summary>
        private void UnsubscribeFromGroupGateEvents()
        {
            foreach (var gate in GateCollection.Values)
            {
                gate.CscanWindow.RangeInTime.ValueChanged -= NotifyGatesChanged;
                gate.CscanWindow.StartInTime.ValueChanged -= NotifyGatesChanged;
            }
        }

        /// <summary>
        /// Modification of ascan start when gate I synchronized start changed
        /// </summary>
        private void OnGateIStartInTimeValueChanged(object sender, EventArgs e)
        {
            var source = _getAScanSynchronizationSource?.Invoke();
            if ((source != null) && (!source.IsMainBang))
            {
                AScanWindow.UpdateAScanStartLimits();
            }
        }

        /// <summary>
        /// Creates a context with the beam law.
        /// </summary>
        /// <param name="contextId">Context Id. This starts at 0 and is incremented for each context created.</param>
        private Context CreateContext(uint contextId, double primaryOffset, double secondaryOffset,
            double beamRefractedAngle, double beamSkewAngle)
        {
            var beamPositioning = BeamPositioningFactory.Create(_groupId, primaryOffset, secondaryOffset, beamRefractedAngle, beamSkewAngle, _setupChangedEventRaiser);
            return CreateContext(contextId, beamPositioning);
        }

        /// <summary>
        /// Gate end in seconds is start plus width, converted from nanoseconds. A nonzero gate not
        /// synchronized on main bang adds the end of the gate it follows, recursively. Gate 0 ends
        /// the chain. Example: gate 2, start 1000 ns and width 500 ns, synchronized on gate 1
        /// (start 200 ns, width 300 ns, on main bang), gives 1.5e-6 + 0.5e-6 = 2e-6 s.
        /// </summary>
        private double GetSynchronizedGateEnd(uint contextIndex, uint gateId)
        {
            var cScanGate = _configParams.DataProgramming.Configuration.CScanGate;
            var gateStart = cScanGate.GetGateStart(_groupId, contextIndex, gateId);
            var inTime = cScanGate.GetGateWidth(_groupId, contextIndex, gateId);
            var gateEnd = UnitUtils.Convert(gateStart + inTime, UnitType.Nanosecond, UnitType.Second);
            if (gateId != 0)
            {
                var synchronizationType = cScanGate.GetGateSynchronization(_groupId, contextIndex, gateId);
                if (!synchronizationType.IsMainBang)
                {
                    // A missing gate ID falls back to 0.
                    gateEnd += GetSynchronizedGateEnd(contextIndex, synchronizationType.GateId.GetValueOrDefault());
                }
            }

            return gateEnd;
        }

        /// <summary>
        /// Creates beam configuration for requested context.
        /// </summary>
        private BeamConfiguration CreateBeamConfiguration(IContext context)
        {
            var delaysInSecond = UnitUtils.Convert(context.BeamDelay, UnitType.Microsecond, UnitType.Second);
            var beam = BeamFormation?.Beams[(int)context.ID];
            var angles = new BeamAngles
            {
                Refracted = beam?.RefractedAngle ?? 0,
                Skew = beam?.SkewAngle ?? 0
            };
            return new BeamConfiguration(
                delaysInSecond,
                angles,
                beam?.Legs ?? new List<LineSegment>());
        }

        /// <summary>
        /// Gets the longest ascan window end in seconds in element time. Last start position (for the ascan configured) + range.
        /// </summary>
        /// <returns></returns>
        private double GetLongestAscanEndInSecondsInElementTime()
        {
            var contextQuantity = Contexts.Count;
            var longestEndInSecondInElementTime = double.MinValue;
            var dataprogConfig = _configParams.DataProgramming;
            var locationConversionFactor = UnitUtils.GetConversionFactor(BaseUtil.Net.Unit.UnitType.Microsecond, BaseUtil.Net.Unit.UnitType.Second);
            var wedgeDelayValue = dataprogConfig.GetWedgeDelay(_groupId) * locationConversionFactor;

            for (uint contextIndex = 0; contextIndex < contextQuantity; contextIndex++)
            {
                // The beam delay is read from the data programming, not from the context property.
                var beamDelayValue = UnitUtils.Convert(dataprogConfig.GetBeamDelay(_groupId, contextIndex), UnitType.Microsecond, UnitType.Second);
                var ascanWindow = Contexts[contextIndex].AscanWindow;
                var ascanEndInSecondsInElementTime = wedgeDelayValue + beamDelayValue +
                    UnitUtils.Convert(ascanWindow.StartInTime.Value, ascanWindow.StartInTime.Unit, UnitType.Second) +
                    UnitUtils.Convert(ascanWindow.RangeInTime.Value, ascanWindow.RangeInTime.Unit, UnitType.Second);
                longestEndInSecondInElementTime = Math.Max(longestEndInSecondInElementTime, ascanEndInSecondsInElementTime);
            }

            return longestEndInSecondInElementTime;
        }

        /// <summary>
        /// The synchronization sources of every gate are refreshed before listeners hear of the
        /// change.
        /// </summary>
        private void OnGateIsEnabledChanged(uint gateId, bool isEnabled)
        {
            OnGateEventTypeChanged();
            GatesEnabledChanged?.Invoke(gateId, isEnabled);
        }

        /// <summary>
        /// An event-type change, or a gate switched on or off, can change which sources the other
        /// gates may synchronize to, so all gates are refreshed.
        /// </summary>
        private void OnGateEventTypeChanged()
        {
            foreach (var gate in GateCollection.Values)
            {
                gate.UpdateAvailableSynchronizationSources();
            }
        }

        /// <summary>
        /// Disposes every gate in the current collection without removing it from the collection.
        /// </summary>
        private void DisposeContextGroupGates()
        {
            foreach (var gate in GateCollection.Values)
            {
                gate.Dispose();
            }
        }

        /// <summary>
        /// Reapplies the default time-of-flight diffraction window to the gate at key 1. A null pcs
        /// leaves the gate unchanged.
        /// </summary>
        public void UpdateTofd(double? pcs)
        {
            InitializeDefaultGateAForTofd(GateCollection[1], pcs);
        }

        /// <summary>
        /// The factor only affects the value returned by GetWorstCaseConfiguredEnd. The cached ends
        /// stay unscaled.
        /// </summary>
        public void SetAScanRangeScalingForLegsDisplay(double scalingFactor)
        {
            _ascanRangeScalingForLegsDisplay = scalingFactor;
        }

        private double AdjustAScanEndForLegsDisplay(double aScanMaxEnd)
        {
            return aScanMaxEnd * _ascanRangeScalingForLegsDisplay;
        }

        /// <summary>
        /// Immutable carrier of one law's offsets and angles, used for the reuse comparison in
        /// AddContext.
        /// </summary>
        private class ContextInfo
        {
            public double PrimaryOffset { get; }
            public double SecondaryOffset { get; }
            public double BeamRefractedAngle { get; }
            public double BeamSkewAngle { get; }

            public ContextInfo(double primaryOffset, double secondaryOffset, double beamRefractedAngle, double beamSkewAngle)
            {
                PrimaryOffset = primaryOffset;
                SecondaryOffset = secondaryOffset;
                BeamRefractedAngle = beamRefractedAngle;
                BeamSkewAngle = beamSkewAngle;
            }
        }
    }
}
