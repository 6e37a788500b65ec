/*
 * Coordinates full matrix capture acquisition with total focusing method (TFM) context groups. It
 * keeps a collection of capture settings, each bound to a connector, and creates context groups
 * that point at those settings. The context group list is not passed to the constructor; it is
 * handed in later through SetContextGroupList, and that must happen before any setup, group or
 * editor method runs. Probe, computation zone, velocity, pulser and receiver changes all lead into
 * FinalizeContextGroupsUpdate. That method recomputes the minimal settings, refreshes every group,
 * rebuilds the data producers and output columns, and programs voltage, gain, TCG and filter
 * inside a data pipeline scope. It then reports groups with invalid delays through
 * InvalidTfmDelays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// This class represents the FullMatrixCapture ultrasonic technology.
    /// </summary>
    internal sealed class FullMatrixCaptureTechnology : IFullMatrixCaptureTechnology, ITfmTechnology, ITFMGroupsSynchronizer, IDisposable
    {
        /// <summary>
        /// Holds the capture settings keyed by their ID. ApplySetup clears and refills it.
        /// FinalizeContextGroupsUpdate and the last step of ApplySetup read it with Single(), so
        /// those paths expect exactly one entry.
        /// </summary>
        private readonly FullMatrixCaptureSettingsCollection _settings;
        /// <summary>
        /// Assigned only by SetContextGroupList, not by the constructor. Every method that filters
        /// or enumerates groups dereferences it.
        /// </summary>
        private ContextGroupList _contextGroupList;
        private readonly BusinessToDataComponentContextIdentifierConverter _contextIdConverter;

        /// <summary>
        /// Assigned together with the context group list. ApplySetup refreshes its map after each
        /// group is added.
        /// </summary>
        private BusinessToDataComponentRowIdentifierConverter _rowIdConverter;
        private readonly ConfigurationParameter _groupConfigParam;
        private readonly IInternalDataFileArea _dataArea;
        private Specimen.Specimen _specimen;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly INotificationLock _notificationLock;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// Backing value for the observable strategy below. Its current value is also passed into
        /// each newly created context group.
        /// </summary>
        private ComputationZoneUpdateStrategy _computationZoneUpdateStrategyValue;
        private readonly ObservableValue<ComputationZoneUpdateStrategy> _computationZoneUpdateStrategy;
        /// <summary>
        /// True when the calculator factory is the null factory. The flag is forwarded to every
        /// context group this class creates.
        /// </summary>
        private readonly bool _disableCalculatorServices;
        private readonly GetProbePositioning _getProbePositioning;
        /// <summary>
        /// The lambda reads _contextGroupList only when Value is first accessed. ContextGroups must
        /// therefore not be touched before SetContextGroupList, or the proxy would wrap whatever
        /// the field held at that moment.
        /// </summary>
        private readonly Lazy<ITotalFocusingMethodContextGroupCollection> _contextGroups;
        private readonly IPulserVoltage _pulserVoltage;
        private bool _updateAimOnChange;
        private readonly ITfmCalculator _calculator;
        /// <summary>
        /// Kept in step by OnStateChanged. It is passed to every new settings object and context
        /// group at creation.
        /// </summary>
        private State _currentState;

        /// <summary>
        /// When false, a group with a non-zero index offset has its computation zone shifted by the
        /// probe positioning transformation when the group is created.
        /// </summary>
        internal bool IsZoneMovingWithProbe;
        private readonly ApplicationSequencesHelper _acquisitionSequencesHelper;

        /// <summary>
        /// New settings take the FMC mode of the first existing entry. When the collection is
        /// empty, LinearScan is used, so the first settings object ever created starts in
        /// LinearScan.
        /// </summary>
        private FmcMode CurrentFmcMode => Settings.Count > 0 ? Settings.First().Value.FmcMode : FmcMode.LinearScan;

        internal IObservableValue<ComputationZoneUpdateStrategy> ComputationZoneUpdateStrategy => _computationZoneUpdateStrategy;

        /// <summary>
        /// Gates the finalization at the end of OnConfiguredProbeChanged. It starts true and
        /// OnStateChanged sets it to false only in the Replay state.
        /// </summary>
        internal bool ConfigureOnProbeChange { get; private set; }

        /// <summary>
        /// Set only by OnStateChanged: false in Replay, true in every other state.
        /// </summary>
        internal bool ConfigureOnSpecimenChange { get; private set; }

        /// <summary>
        /// Mirrored into each existing TFM group on change. Groups created later copy the backing
        /// field in their initializer.
        /// </summary>
        internal bool UpdateAimOnChange
        {
            get => _updateAimOnChange;
            set
            {
                // Returning on an equal value lets the constructor's assignment of false exit
                // here. The lazy proxy is then not forced before the context group list exists.
                if (_updateAimOnChange == value)
                {
                    return;
                }

                _updateAimOnChange = value;

                if (_contextGroups == null)
                {
                    return;
                }

                // The cast requires every entry exposed by the proxy to be a
                // TotalFocusingMethodContextGroup.
                foreach (var contextGroup in _contextGroups.Value.Values)
                {
                    ((TotalFocusingMethodContextGroup)contextGroup).UpdateAimOnChange = value;
                }
            }
        }

        /// <summary>
        /// Top-level connectors only. Nested connectors are reached through
        /// PhasedArrayConnector.TryGetConnector in the lookup helpers below.
        /// </summary>
        public IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> Connectors { get; }

        public IFullMatrixCaptureSettingsCollection Settings => _settings;

        public ITotalFocusingMethodContextGroupCollection ContextGroups => _contextGroups.Value;

        public bool IsPhaseCoherenceSupported { get; }

        /// <summary>
        /// Raised by HandleInvalidTfmDelays with one GroupInformation per group whose pair
        /// coefficients are invalid, and only when at least one such group exists.
        /// </summary>
        public event InvalidTfmDelaysHandler InvalidTfmDelays;

        /// <summary>
        /// Requires a non-empty connector dictionary and non-null configuration parameter,
        /// connector identifier generator and notification lock. Other dependencies are stored as
        /// given.
        /// </summary>
        public FullMatrixCaptureTechnology(ConfigurationParameter groupConfigParam, IInternalDataFileArea dataArea, IDataPipelineScopeFactory dataPipelineScopeableFactory, GetProbePositioning getProbePositioning, Specimen.Specimen specimen, DeviceCapabilities deviceCapabilities, IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> connectors, ISetupChangedEventRaiser setupChangedEventRaiser, INotificationLock notificationLock, ConnectorIdentifierGenerator connectorIdentifierGenerator, ITfmCalculatorFactory calculatorFactory, BusinessToDataComponentContextIdentifierConverter contextIdConverter, State currentState, ApplicationSequencesHelper acquisitionSequencesHelper, IPulserVoltage pulserVoltage)
        {
            if (connectors.Count == 0)
            {
                throw new ArgumentException("No connector in the dictionary.");
            }

            groupConfigParam.ThrowIfNull();
            connectorIdentifierGenerator.ThrowIfNull();
            notificationLock.ThrowIfNull();

            // A null factory marks simulation without calculator services. HaveNullCalculator
            // separately checks the type of the created calculator.
            _disableCalculatorServices = calculatorFactory is NullTfmCalculatorFactory;

            _notificationLock = notificationLock;
            _groupConfigParam = groupConfigParam;
            _dataArea = dataArea;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _specimen = specimen;
            _deviceCapabilities = deviceCapabilities;
            _contextIdConverter = contextIdConverter;
            _currentState = currentState;
            _acquisitionSequencesHelper = acquisitionSequencesHelper;
            _pulserVoltage = pulserVoltage;
            Connectors = connectors;
            _getProbePositioning = getProbePositioning;
            // A single calculator instance is created here and shared by every context group, both
            // at creation and again in SetSpecimen.
            _calculator = calculatorFactory.Create();

            // Unlike other technologies, the FMC Technology is created when we instantiate the sequence thus
            // we do not have yet an instance of context group list.
            _settings = new FullMatrixCaptureSettingsCollection(setupChangedEventRaiser, _deviceCapabilities, _dataPipelineScopeableFactory) { };
            _contextGroups = new Lazy<ITotalFocusingMethodContextGroupCollection>(() => new TotalFocusingMethodGroupListProxy(_contextGroupList));
            _computationZoneUpdateStrategyValue = FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate;
            // The getter returns the backing field, and every assignment to Value goes through
            // SetComputationZoneUpdateStrategy. That setter reapplies the zone update mode to the
            // existing groups.
            _computationZoneUpdateStrategy = new ObservableValueBuilder<ComputationZoneUpdateStrategy>()
                                             .SetValue(() => _computationZoneUpdateStrategyValue, SetComputationZoneUpdateStrategy)
                                             .BuildResult(nameof(ComputationZoneUpdateStrategy));

            ConfigureOnProbeChange = true;
            UpdateAimOnChange = false;

            // Phase coherence counts as supported when no device is used, or when the device lists
            // PhaseCoherence among its FMC modes.
            IsPhaseCoherenceSupported = !deviceCapabilities.UseDevice || deviceCapabilities.FullMatrixCaptureCapabilities.FmcModes.Contains(FmcMode.PhaseCoherence);
        }

        /// <summary>
        /// Disposes the settings collection and the observable strategy. Each context group and its
        /// settings are disposed one by one through DetachGroup.
        /// </summary>
        public void Dispose()
        {
            _settings.Dispose();
            _computationZoneUpdateStrategy.Dispose();
        }

        #region Setup methods

        /// <summary>
        /// Extracts the FMC Technology setup (includes settings and context group).
        /// </summary>
        public FullMatrixCaptureTechnologySetup ExtractSetup()
        {
            // Serializes each settings object and each TFM context group. ApplySetup rebuilds them
            // from these two lists in the same order: settings first, then groups.
            var settings = _settings.Values
                                    .Select(setting => setting.ExtractSetup())
                                    .ToList();

            var contextGroups = _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>()
                                                 .Select(contextGroup => contextGroup.ExtractSetup()).ToList();

            return new FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = settings,
                ContextGroupSetups = contextGroups
            };
        }

        /// <summary>
        /// Compares the setup with the saved one and raises events if there are any changes.
        /// </summary>
        /// <param name="backup">Saved setup.</param>
        public void CompareSetupAndRaise(FullMatrixCaptureTechnologySetup backup)
        {
        }

        /// <summary>
        /// Applies the FMC setup.
        /// </summary>
        public void ApplySetup(FullMatrixCaptureTechnologySetup newSetup)
        {
            // Settings are rebuilt first because every group setup refers to its settings by
            // FullMatrixCaptureSettingsIdentifier. Each such identifier must name an entry created
            // in the first loop.
            _settings.Clear();

            foreach (FullMatrixCaptureSettingsSetup settingSetup in newSetup.SettingsSetups)
            {
                if (!TryGetConnector(new ConnectorIdentifier(settingSetup.ConnectorIdentifier), out var connector))
                {
                    throw new InvalidOperationException($"Could not find connector with id {settingSetup.Identifier}");
                }

                // The settings object is added to the collection before its setup is applied, so
                // it already takes part in lookups while ApplySetup runs.
                FullMatrixCaptureSettings setting = InternalCreateSettings((uint)settingSetup.Identifier, connector);
                _settings.Add(setting.ID, setting);

                setting.ApplySetup(settingSetup);
            }

            foreach (TotalFocusingMethodContextGroupSetups contextGroupSetup in newSetup.ContextGroupSetups)
            {
                FullMatrixCaptureSettings fullMatrixCaptureSettings = _settings[(uint)contextGroupSetup.FullMatrixCaptureSettingsIdentifier];
                // The setup identifier fills both parts of the group identifier. isLoadingSetup
                // tells the new group it is being restored rather than freshly created.
                TotalFocusingMethodContextGroup contextGroup = InternalCreateContextGroup(new GroupIdentifier((uint)contextGroupSetup.Identifier, (uint)contextGroupSetup.Identifier), fullMatrixCaptureSettings, isLoadingSetup: true);

                // Computation zone GUI events are silenced before the saved setup is applied to
                // the group.
                contextGroup.ComputationZone.DisableInternalEventsForGUI();

                _contextGroupList.Add(contextGroup);
                // The group is in the list before its setup is applied. The FMC mode comes from
                // the first settings entry.
                contextGroup.ApplySetup(contextGroupSetup, _settings.Values.First().FmcMode);

                // Needed in order to propagate a new entry added to the group list.
                _contextIdConverter.UpdateMap();

                // Needed in order to propagate a new entry added to the group list.
                _rowIdConverter.UpdateMap();

                // The probe is read from the group's connector, so that connector must be
                // resolvable and have a configured probe.
                TryGetConnector(contextGroup.FullMatrixCaptureSettings.Value.ConnectorIdentifier, out var connectorWithPart);
                IPhasedArrayProbe probe = connectorWithPart.ConfiguredProbe.Value;
                contextGroup.UpdateCalculatorParameters(_specimen, probe);
                contextGroup.UpdateWedgeInformationForAim(probe);
            }

            // With no groups there is nothing to program, so finalization is skipped. Otherwise
            // the single settings entry's IsSparseApplied is passed on, so an already applied
            // sparsity is not recomputed by the minimizer.
            if (newSetup.ContextGroupSetups.Count <= 0)
            {
                return;
            }

            FullMatrixCaptureSettings settings = _settings.Values.Single();
            FinalizeContextGroupsUpdate(settings.IsSparseApplied, true, true);
        }

        /// <summary>
        /// Creates the settings for a full matrix capture configuration.
        /// </summary>
        /// <param name="identifier">Identifier of the settings.</param>
        /// <param name="connector">A connector.</param>
        /// <returns>The newly created FullMatrixCaptureSettings instance.</returns>
        public IFullMatrixCaptureSettings CreateSettings(uint identifier, IPhasedArrayConnector connector)
        {
            // Validates that the connector is one of the known connectors or sits on one of their
            // adapters. The result is not added to the settings collection here.
            return InternalCreateSettings(id: identifier, connector: connector);
        }

        #endregion Setup methods

        #region Context group methods

        /// <summary>
        /// Filters all context groups that uses the FmcSettings.
        /// </summary>
        private IEnumerable<TotalFocusingMethodContextGroup> FilterBySettings(IFullMatrixCaptureSettings fullMatrixCaptureSettings)
        {
            // Matches groups whose settings value equals the given settings by Equals.
            return _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>().Where(contextGroup => contextGroup.FullMatrixCaptureSettings.Value.Equals(fullMatrixCaptureSettings));
        }

        /// <summary>
        /// Sets the specimen to all context groups.
        /// </summary>
        public void SetSpecimen(Specimen.Specimen specimen)
        {
            // The stored specimen is used by groups created later. Its part is read without a null
            // check, so callers must pass a non-null specimen.
            _specimen = specimen;

            foreach (TotalFocusingMethodContextGroup contextGroup in _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>())
            {
                contextGroup.Calculator = _calculator;
                contextGroup.SetSpecimen(specimen);
                contextGroup.SetMaterial(_specimen.GetPart().MaterialClass);
                // Zone limits are clipped to the new specimen before the configuration, grid and
                // wedge data that depend on it are recomputed.
                AdjustZoneLimits(contextGroup);

                TryGetConnector(contextGroup.FullMatrixCaptureSettings.Value.ConnectorIdentifier, out var connectorWithPart);
                IPhasedArrayProbe probe = connectorWithPart.ConfiguredProbe.Value;

                contextGroup.UpdateConfigurationInformation(_specimen, probe);
                contextGroup.UpdateGridInformationForAim(_specimen, probe);
                contextGroup.UpdateWedgeInformationForAim(probe);

                // An aim is requested here only when UpdateAimOnChange is set, which
                // OnStateChanged does in Replay.
                if (UpdateAimOnChange)
                {
                    contextGroup.RequestUpdateAim();
                }
            }
        }

        /// <summary>
        /// Passes isSparseApplied as false, so the minimizer always recomputes the settings from
        /// the groups.
        /// </summary>
        public void FinalizeContextGroupsUpdate(bool clearData, bool updateDataArea)
        {
            FinalizeContextGroupsUpdate(false, clearData, updateDataArea);
        }

        /// <summary>
        /// Full reprogramming pass. Everything between opening the pipeline scope and disposing it
        /// runs in that scope, and the delay check runs afterwards.
        /// </summary>
        public void FinalizeContextGroupsUpdate(bool isSparseApplied, bool clearData, bool updateDataArea)
        {
            DiagnosticSingleton.Instance.Logger.LogInformation("Entering TFM finalization");

            // Data is cleared only when both the caller asks and the factory allows it. For
            // example, with clearData true and IsClearable false, the scope is opened without
            // clearing.
            bool isClearable = clearData && _dataPipelineScopeableFactory.IsClearable;

            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(isClearable))
            {
                var contextGroups = _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>().ToList();

                // When a sparse layout is already applied, the settings are kept as they are
                // rather than shrunk to the minimum the groups need.
                if (!isSparseApplied)
                {
                    FullMatrixCaptureSettingsMinimizer.DefineMinimalSettingsFromContextGroups(Settings, contextGroups, _deviceCapabilities);
                }

                // For each group: zone, then contexts, then column index, then optionally the data
                // area, then delays. Delays come last because they depend on the updated zone and
                // contexts. The loading-data-file flag is passed to the delay calculation.
                foreach (TotalFocusingMethodContextGroup contextGroup in contextGroups)
                {
                    contextGroup.UpdateComputationZone();

                    contextGroup.UpdateContexts();
                    contextGroup.UpdateCurrentColumnIndex();

                    if (updateDataArea)
                    {
                        contextGroup.UpdateDataArea();
                    }

                    contextGroup.TryCalculateDelays(_acquisitionSequencesHelper.LoadingDataFile);
                }

                // Single() requires exactly one settings entry at this point.
                var settings = _settings.Values.Single();

                TotalFocusingMethodContextGroup[] groupsFromCurrentSettings = FilterBySettings(settings).ToArray();

                // The settings receive the time-of-flight intervals of only the groups that use
                // them, for transmission and for reception.
                settings.UpdateIntervalTimeOfFlightInTransmission(groupsFromCurrentSettings.Select(g => g.IntervalTimeOfFlightInTransmission));
                settings.UpdateIntervalTimeOfFlightInReception(groupsFromCurrentSettings.Select(g => g.IntervalTimeOfFlightInReception));

                var configuration = _groupConfigParam.DataProgramming.Configuration.TotalFocusingMethod;
                // Device contexts are reset before the settings and groups rebuild their data
                // producers. Columns are applied only after all groups have reported theirs.
                configuration.ResetContexts();

                settings.UpdateDataProducer();

                var columns = new List<uint>();

                foreach (TotalFocusingMethodContextGroup contextGroup in contextGroups)
                {
                    // The lowest-keyed context of each group is converted to a data component
                    // identifier. First() requires every group to have at least one context.
                    KeyValuePair<uint, ITotalFocusingMethodContext> firstDefinedContext = contextGroup.ContextCollection.OrderBy(k => k.Key).First();

                    uint contextId = _contextIdConverter.ToDataComponent(contextGroup, firstDefinedContext.Value.ID);
                    List<uint> contextColumns = contextGroup.UpdateDataProducer(contextId);

                    // Columns are concatenated in group order, and that combined list is
                    // programmed once below.
                    columns.AddRange(contextColumns);

                    // Need to trigger this event to update the panorama, because the previous call
                    // of SetAcquisitionPipelineState(false) discarded all the events and thus the event was not triggered
                    // by TotalFocusingMethodContext (FirstAcquisitionOutputColumnIndex)
                    contextGroup.ForceRaisePipelineConfigurationChanged();
                }

                configuration.ApplyTotalFocusingMethodColumns(columns);

                // Voltage, gain with TCG, filter and pipeline configuration are programmed after
                // the columns. Digital input data is activated last.
                SetPulserVoltage();

                ProgramGain();

                SetFilter(settings);

                _groupConfigParam.DataProgramming.SetAcquisitionPipelineConfig(false, false, true, true, true);

                _groupConfigParam.DataProgramming.Configuration.ActivateDigitalInputData();
            }

            // Called outside the scope, so the delay validity reflects the calculation that just
            // finished.
            HandleInvalidTfmDelays();
        }

        /// <summary>
        /// Plates accept every skew. Other shapes keep only skews approximately equal to allowed
        /// angles, and support is reported when any skew remains. For example, an axial pipe with
        /// 0, 45, 90 and 180 keeps 0, 90 and 180 and returns true. An axial bar offered 45 and 90
        /// gets an empty list and returns false. Unknown specimen shapes throw
        /// NotSupportedException.
        /// </summary>
        public bool IsTotalFocusingMethodSupported(ISpecimen specimen, IReadOnlyList<double> availableSkews, out IReadOnlyList<double> supportedSkews)
        {
            if (Specimen.Specimen.IsPlate(specimen))
            {
                supportedSkews = availableSkews;
                return true;
            }
            else if (Specimen.Specimen.IsAxialPipe(specimen))
            {
                supportedSkews = CreateAllMultipleOf90Skews(availableSkews);
            }
            else if (Specimen.Specimen.IsAxialBar(specimen))
            {
                supportedSkews = CreateZeroOr180Skews(availableSkews);
            }
            else if (Specimen.Specimen.IsCircumferentialCylinder(specimen))
            {
                supportedSkews = Create270Or90Skews(availableSkews);
            }
            else
            {
                throw new NotSupportedException();
            }

            return supportedSkews.Count > 0;
        }

        /// <summary>
        /// For each settings entry on the changed connector, the aperture and pulser frequency are
        /// refreshed first. Then each group using that entry is updated for the probe, specimen,
        /// aperture, grid and wedge. Sparsity availability is recomputed before the optimal
        /// sparsity is chosen.
        /// </summary>
        public void OnConfiguredProbeChanged(ConnectorIdentifier connectorIdentifier)
        {
            if (TryGetConnector(connectorIdentifier, out var connector))
            {
                IPhasedArrayProbe probe = connector.ConfiguredProbe.Value;

                // A connector with no configured probe leaves the settings and groups untouched.
                // The finalization below can still run.
                if (probe != null)
                {
                    foreach (FullMatrixCaptureSettings fmcSettings in _settings.Values.Where(fmcSettings => fmcSettings.ConnectorIdentifier == connectorIdentifier))
                    {
                        fmcSettings.DefineApertureForConnectedProbe(probe);
                        fmcSettings.UpdatePulserFrequencyWithProbeFrequency(probe);

                        foreach (TotalFocusingMethodContextGroup contextGroup in FilterBySettings(fmcSettings))
                        {
                            // Probe and specimen
                            contextGroup.SetProbeFrequency(probe.Pulser.InspectionFrequency);
                            contextGroup.SetProbeConfigurationType(probe.ProbeConfigurationType);
                            contextGroup.UpdateConfigurationInformation(_specimen, probe);

                            // Aperture
                            contextGroup.ReinitializeAperture();
                            contextGroup.UpdateRayInformation();

                            // Grid
                            contextGroup.UpdateGridInformationForAim(_specimen, probe);

                            // Wedge
                            contextGroup.UpdateWedgeInformationForAim(probe);

                            if (UpdateAimOnChange)
                            {
                                contextGroup.RequestUpdateAim();
                            }
                        }

                        fmcSettings.UpdateMatrixSparsityAvailability();
                        fmcSettings.SetOptimalSparsity();
                    }
                }
            }

            // Reprogramming happens whenever any TFM group exists and probe-change configuration
            // is enabled, even when the connector was not found.
            if (_contextGroupList.FilterByType<TotalFocusingMethodContextGroup>().Any() && ConfigureOnProbeChange)
            {
                FinalizeContextGroupsUpdate(true, true);
            }
        }

        /// <summary>
        /// Skipped entirely with the null calculator. Otherwise every group in the list is checked,
        /// and groups that are not TFM groups are ignored by HandleInvalidDelays.
        /// </summary>
        public void HandleInvalidTfmDelays()
        {
            if (HaveNullCalculator())
            {
                return;
            }

            var groupInformation = new List<GroupInformation>();

            foreach (IContextGroup group in _contextGroupList)
            {
                HandleInvalidDelays(group, groupInformation);
            }

            if (groupInformation.Count != 0)
            {
                NotifyInvalidTfmDelays(groupInformation);
            }
        }

        /// <summary>
        /// Must be called before any method that touches the group list, the row converter or the
        /// lazy ContextGroups proxy. A null row converter is rejected.
        /// </summary>
        internal void SetContextGroupList(ContextGroupList contextGroupList, BusinessToDataComponentRowIdentifierConverter rowIdConverter)
        {
            rowIdConverter.ThrowIfNull();

            _contextGroupList = contextGroupList;
            _rowIdConverter = rowIdConverter;
        }

        /// <summary>
        /// Validates the connector against the known connectors, then builds the settings from the
        /// connector's root and own identifiers.
        /// </summary>
        internal FullMatrixCaptureSettings InternalCreateSettings(uint id, IPhasedArrayConnector connector)
        {
            ValidateConnector(connector: connector);
            return InternalCreateSettings(id: id, rootConnectorIdentifier: connector.RootIdentifier, connectorId: connector.Identifier);
        }

        /// <summary>
        /// The settings get the same ID as the group's Identifier. Indexer assignment replaces any
        /// existing entry with that ID. Sparsity is optimized before the group is built on top of
        /// the settings.
        /// </summary>
        internal TotalFocusingMethodContextGroup CreateContextGroup(GroupIdentifier groupId, ConnectorIdentifier rootConnectorIdentifier, ConnectorIdentifier connectorId, bool isLoadingSetup = false)
        {
            FullMatrixCaptureSettings setting = InternalCreateSettings(id: groupId.Identifier, rootConnectorIdentifier: rootConnectorIdentifier, connectorId: connectorId);
            setting.SetOptimalSparsity();

            _settings[setting.ID] = setting;

            return InternalCreateContextGroup(groupId, setting, isLoadingSetup);
        }

        /// <summary>
        /// Adding and removing a group both only signal a setup change.
        /// </summary>
        internal void GroupAdded(TotalFocusingMethodContextGroup group)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        internal void GroupRemoved(TotalFocusingMethodContextGroup group)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        internal void UpdateAllAim()
        {
            foreach (TotalFocusingMethodContextGroup contextGroup in _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>())
            {
                contextGroup.RequestUpdateAim();
            }
        }

        /// <summary>
        /// Only Replay counts as animation or simulation. In Replay the zone strategy becomes
        /// FixedStepAndNoProgrammingOnUpdate, reconfiguration on probe and specimen changes is
        /// disabled, and aim updating is enabled and run at once for all groups. Any other state
        /// restores FixedStepAndProgrammingOnUpdate, re-enables reconfiguration and disables aim
        /// updates.
        /// </summary>
        internal void OnStateChanged(State state)
        {
            _currentState = state;

            // Since the aim is fully computed and not viewed by the users during animation/simulation
            // It is possible to reduce the IPP by not computing the aim during those states.
            var animationSimulation = state == State.Replay;

            // The settings collection is told about the new state before the strategy and flags
            // change.
            _settings.OnStateChanged(state);

            ComputationZoneUpdateStrategy.Value = animationSimulation ? FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate : FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate;
            ConfigureOnProbeChange = !animationSimulation;
            ConfigureOnSpecimenChange = !animationSimulation;
            UpdateAimOnChange = animationSimulation;

            if (animationSimulation)
            {
                UpdateAllAim();
            }
        }

        /// <summary>
        /// Removes and disposes the group's settings, unsubscribes the four handlers attached in
        /// InternalCreateContextGroup, then disposes the group. The group is not removed from the
        /// context group list here.
        /// </summary>
        internal void DetachGroup(TotalFocusingMethodContextGroup group)
        {
            RemoveFullMatrixCaptureSettings(group.FullMatrixCaptureSettings.Value);

            group.ComputationZoneChanged -= OnComputationZoneChanged;
            group.VelocitiesChanged -= OnVelocitiesChanged;
            group.PulsersChanged -= OnGroupPulsersChanged;
            group.ReceiversChanged -= OnGroupReceiversChanged;

            group.Dispose();
        }
        #endregion Context group methods

        #region Private methods

        private void RemoveFullMatrixCaptureSettings(IFullMatrixCaptureSettings fmcSettings)
        {
            _settings.Remove(fmcSettings.ID);
            // Only the concrete settings type is disposed. Other implementations are just removed
            // from the collection.
            if (fmcSettings is FullMatrixCaptureSettings settings)
            {
                settings.Dispose();
            }
        }

        /// <summary>
        /// The connector must be resolvable and have a configured probe, because the probe's
        /// inspection frequency and aperture are read when the settings are built.
        /// </summary>
        private FullMatrixCaptureSettings InternalCreateSettings(uint id, ConnectorIdentifier rootConnectorIdentifier, ConnectorIdentifier connectorId)
        {
            TryGetConnector(connectorId, out var connector);

            var settings = new FullMatrixCaptureSettings(id, _groupConfigParam, rootConnectorIdentifier, connectorId, _deviceCapabilities, connector.ConfiguredProbe.Value.Pulser.InspectionFrequency, this, CurrentFmcMode, _currentState);
            settings.DefineApertureForConnectedProbe(connector.ConfiguredProbe.Value);
            return settings;
        }

        /// <summary>
        /// Builds a group from the settings' connector and probe, copies the current aim flag and
        /// shared calculator into it, and subscribes the change handlers. The caller is responsible
        /// for adding the returned group to the list.
        /// </summary>
        private TotalFocusingMethodContextGroup InternalCreateContextGroup(GroupIdentifier groupId, IFullMatrixCaptureSettings fullMatrixCaptureSettings, bool isLoadingSetup = false)
        {
            _getProbePositioning(fullMatrixCaptureSettings.ConnectorIdentifier, false, out var probePositioning);

            TryGetConnector(fullMatrixCaptureSettings.ConnectorIdentifier, out var connectorWithProbe);
            IPhasedArrayProbe probe = connectorWithProbe.ConfiguredProbe.Value;
            var group = new TotalFocusingMethodContextGroup(groupId,
                                                            _groupConfigParam,
                                                            _dataArea,
                                                            _dataPipelineScopeableFactory,
                                                            _deviceCapabilities,
                                                            fullMatrixCaptureSettings,
                                                            _notificationLock,
                                                            _setupChangedEventRaiser,
                                                            _computationZoneUpdateStrategyValue,
                                                            _specimen,
                                                            probePositioning,
                                                            probe.Pulser.InspectionFrequency,
                                                            _currentState,
                                                            probe.ProbeConfigurationType,
                                                            _disableCalculatorServices,
                                                            isLoadingSetup)
            {
                UpdateAimOnChange = _updateAimOnChange,
                Calculator = _calculator
            };

            group.ComputationZoneChanged += OnComputationZoneChanged;

            // Material is set only when a specimen is known. Calculator parameters below still
            // receive the specimen as is.
            if (_specimen != null)
            {
                group.SetMaterial(_specimen.GetPart().MaterialClass);
            }
            group.VelocitiesChanged += OnVelocitiesChanged;
            group.PulsersChanged += OnGroupPulsersChanged;
            group.ReceiversChanged += OnGroupReceiversChanged;

            // The zone may be shifted before the calculator parameters are computed, so those
            // parameters use the adjusted zone.
            SetIsZoneMovingWithProbeForContextGroup(group, probePositioning);
            group.UpdateCalculatorParameters(_specimen, probe);
            group.UpdateWedgeInformationForAim(probe);

            return group;
        }

        private void SetIsZoneMovingWithProbeForContextGroup(TotalFocusingMethodContextGroup contextGroup, IProbePositioning probePositioning)
        {
            // A shift happens only when zones do not follow the probe and the group has a non-zero
            // index offset, compared with tolerance.
            if (!IsZoneMovingWithProbe && !Comparison.AreApproximatelyEqual(contextGroup.IndexOffset.Value, 0))
            {
                AdjustComputationZoneForContextGroup(contextGroup, probePositioning);
            }
        }

        private static void AdjustComputationZoneForContextGroup(TotalFocusingMethodContextGroup contextGroup, IProbePositioning probePositioning)
        {
            TotalFocusingMethodContextGroup.GetTransformation(probePositioning, out var xTransformation, out var widthTransformation, out var yTransformation);
            // Only the x and y transformations are used, with zero for the middle argument.
            contextGroup.ComputationZoneInternal.Move(xTransformation, 0, yTransformation);
        }

        /// <summary>
        /// The two fixed-step strategies program the zone the same way. They differ only in whether
        /// OnComputationZoneChanged and OnVelocitiesChanged trigger reprogramming. AutoStep applies
        /// only to the no-programming strategy.
        /// </summary>
        private void SetComputationZoneUpdateStrategy(ComputationZoneUpdateStrategy strategy)
        {
            _computationZoneUpdateStrategyValue = strategy;
            IEnumerable<TotalFocusingMethodContextGroup> groups = _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>();
            switch (strategy)
            {
                case FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate:
                    foreach (TotalFocusingMethodContextGroup group in groups)
                    {
                        group.ComputationZoneInternal.UpdateStrategy = UpdateStrategy.FixedStep;
                    }

                    break;

                case FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate:
                    foreach (TotalFocusingMethodContextGroup group in groups)
                    {
                        group.ComputationZoneInternal.UpdateStrategy = UpdateStrategy.FixedStep;
                    }

                    break;

                case FullMatrixCapture.ComputationZoneUpdateStrategy.AutoStepAndNoProgrammingOnUpdate:
                    foreach (TotalFocusingMethodContextGroup group in groups)
                    {
                        group.ComputationZoneInternal.UpdateStrategy = UpdateStrategy.AutoStep;
                    }

                    break;

                default:
                    throw new NotSupportedException("Unsupported ComputationZoneUpdateStrategy");
            }
        }

        /// <summary>
        /// Zone edits reprogram the device only under FixedStepAndProgrammingOnUpdate, so in Replay
        /// they are not pushed to the device.
        /// </summary>
        private void OnComputationZoneChanged(object sender, EventArgs args)
        {
            if (ComputationZoneUpdateStrategy.Value == FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate)
            {
                FinalizeContextGroupsUpdate(true, true);
            }
        }

        /// <summary>
        /// Same gate as zone changes: velocity edits reprogram only under
        /// FixedStepAndProgrammingOnUpdate.
        /// </summary>
        private void OnVelocitiesChanged(object sender, EventArgs args)
        {
            if (ComputationZoneUpdateStrategy.Value == FullMatrixCapture.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate)
            {
                FinalizeContextGroupsUpdate(true, true);
            }
        }

        /// <summary>
        /// Pulser changes shrink the settings to what the groups need, then refresh sparsity on the
        /// first settings entry. Sparsity availability is computed before the optimal sparsity is
        /// picked.
        /// </summary>
        private void OnGroupPulsersChanged(object sender, EventArgs e)
        {
            var settings = _settings.Values.First();
            UpdateMinimalSettingsFromContextGroups();
            settings.UpdateMatrixSparsityAvailability();
            settings.SetOptimalSparsity();
        }

        private void UpdateMinimalSettingsFromContextGroups()
        {
            var contextGroups = _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>().ToList();

            // With no TFM groups the settings are left as they are.
            if (!contextGroups.Any())
            {
                return;
            }

            FullMatrixCaptureSettingsMinimizer.DefineMinimalSettingsFromContextGroups(Settings, _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>(), _deviceCapabilities);

            // Contexts are rebuilt after minimization so they reflect the reduced settings.
            foreach (var contextGroup in contextGroups)
            {
                contextGroup.UpdateContexts();
            }
        }

        private void OnGroupReceiversChanged(object sender, EventArgs e)
        {
            UpdateMinimalSettingsFromContextGroups();
        }

        /// <summary>
        /// Collects one voltage per settings entry, keyed by its top-level connector. All voltages
        /// must match, and a single value is programmed. An empty settings collection programs
        /// nothing.
        /// </summary>
        private void SetPulserVoltage()
        {
            var connectorIdentifiersVoltages = new List<Tuple<ConnectorIdentifier, double>>();
            foreach (var fmcSettings in Settings.Values)
            {
                TryGetParentConnector(fmcSettings.ConnectorIdentifier, out IPhasedArrayConnector rootConnector);
                connectorIdentifiersVoltages.Add(new Tuple<ConnectorIdentifier, double>(rootConnector.Identifier, _pulserVoltage.Value));
            }

            // validate that there is not a mix of voltage
            if (connectorIdentifiersVoltages.Any(tuple => !Comparison.AreApproximatelyEqual(tuple.Item2, connectorIdentifiersVoltages[0].Item2)))
            {
                throw new NotSupportedException("All connectors must have the same voltage in FMC technology.");
            }

            if (connectorIdentifiersVoltages.Count != 0)
            {
                _groupConfigParam.DataProgramming.Configuration.TotalFocusingMethod.SetPulserVoltageForFullMatrixCapture(connectorIdentifiersVoltages[0].Item2);
            }
        }

        /// <summary>
        /// Looks in the top-level dictionary first, then asks each top-level connector to search
        /// its nested connectors. Every top-level connector must be a PhasedArrayConnector.
        /// </summary>
        private bool TryGetConnector(ConnectorIdentifier identifier, out IPhasedArrayConnector connector)
        {
            if (Connectors.ContainsKey(identifier))
            {
                connector = Connectors[identifier];
                return true;
            }

            foreach (IPhasedArrayConnector connectorTemp in Connectors.Values)
            {
                if (((PhasedArrayConnector)connectorTemp).TryGetConnector(identifier, out connector))
                {
                    return true;
                }
            }

            connector = null;
            return false;
        }

        private static List<double> Create270Or90Skews(IEnumerable<double> availableSkews)
        {
            return availableSkews.Where(skew => Comparison.AreApproximatelyEqual(skew, 90) || Comparison.AreApproximatelyEqual(skew, 270)).ToList();
        }

        private static List<double> CreateZeroOr180Skews(IEnumerable<double> availableSkews)
        {
            return availableSkews.Where(skew => Comparison.AreApproximatelyEqual(skew, 0) || Comparison.AreApproximatelyEqual(skew, 180)).ToList();
        }

        private static List<double> CreateAllMultipleOf90Skews(IEnumerable<double> availableSkews)
        {
            return availableSkews.Where(skew => Comparison.AreApproximatelyEqual(skew, 0)
                                                || Comparison.AreApproximatelyEqual(skew, 180)
                                                || Comparison.AreApproximatelyEqual(skew, 90)
                                                || Comparison.AreApproximatelyEqual(skew, 270)).ToList();
        }

        /// <summary>
        /// Same search as TryGetConnector, but a nested match yields the top-level connector that
        /// contains it instead of the nested one.
        /// </summary>
        private void TryGetParentConnector(ConnectorIdentifier identifier, out IPhasedArrayConnector connector)
        {
            if (Connectors.ContainsKey(identifier))
            {
                connector = Connectors[identifier];
                return;
            }

            foreach (IPhasedArrayConnector connectorTemp in Connectors.Values)
            {
                if (((PhasedArrayConnector)connectorTemp).TryGetConnector(identifier, out connector))
                {
                    connector = connectorTemp;
                    return;
                }
            }

            connector = null;
        }

        /// <summary>
        /// Accepts a top-level connector, or a connector exposed by the configured adapter of a
        /// top-level connector. Anything else throws ArgumentException. Only one adapter level is
        /// searched.
        /// </summary>
        private void ValidateConnector(IPhasedArrayConnector connector)
        {
            var connectorsTemp = Connectors.Values.ToArray();
            if (connectorsTemp.Contains(connector))
            {
                return;
            }

            foreach (IPhasedArrayConnector connectorTemp in connectorsTemp)
            {
                IPhasedArrayAdapter adapter = connectorTemp.ConfiguredAdapter.Value;
                if (adapter != null && adapter.PhasedArrayConnectors.Values.Contains(connector))
                {
                    return;
                }
            }

            throw new ArgumentException("Connector not found in available connectors.");
        }

        private void AdjustZoneLimits(TotalFocusingMethodContextGroup group)
        {
            group.ComputationZoneInternal.AdjustZoneLimits(_specimen);
        }

        /// <summary>
        /// Non-TFM groups are skipped. A TFM group is reported with its ID and the coefficient
        /// status message when its pair coefficients are invalid.
        /// </summary>
        private static void HandleInvalidDelays(IContextGroup group, List<GroupInformation> groupInformation)
        {
            var fmcGroup = group as TotalFocusingMethodContextGroup;
            if (fmcGroup == null)
            {
                return;
            }

            if (!fmcGroup.PairCoefficients.AreCoefficientsValid())
            {
                groupInformation.Add(new GroupInformation(fmcGroup.ID, fmcGroup.PairCoefficients.Status.ErrorMessage));
            }
        }

        /// <summary>
        /// Compares the exact runtime type, so only a NullTfmCalculator itself counts as null.
        /// </summary>
        private bool HaveNullCalculator()
        {
            return _calculator.GetType() == typeof(NullTfmCalculator);
        }

        private void NotifyInvalidTfmDelays(IEnumerable<GroupInformation> groupInformation)
        {
            InvalidTfmDelays?.Invoke(groupInformation);
        }

        /// <summary>
        /// Programs gain for every group, then TCG for groups that implement the internal TFM
        /// interface.
        /// </summary>
        private void ProgramGain()
        {
            foreach (var contextGroup in ContextGroups)
            {
                contextGroup.Value.ProgramGain();

                // FMC has no support for dynamic gain, it uses only TCG.
                // Program TCG here, because in this class we know that the group belong to FMC module.
                (contextGroup.Value as IInternalTotalFocusingMethodContextGroup)?.ProgramTcg();
            }
        }

        /// <summary>
        /// The device filter ID comes from the settings and is applied to the TFM device
        /// configuration.
        /// </summary>
        private void SetFilter(FullMatrixCaptureSettings fmcSettings)
        {
            var configuration = _groupConfigParam.DataProgramming.Configuration.TotalFocusingMethod;
            ushort filterId = fmcSettings.GetDeviceFilterId();

            configuration.SetFilterId(filterId);
        }

        #endregion Private methods

        #region ITFMGroupsSynchronizer implementation

        /// <summary>
        /// Forwards pulser synchronization to each group that uses the given settings.
        /// </summary>
        public void SynchronizePulsers(IFullMatrixCaptureSettings fmcSettings)
        {
            foreach (TotalFocusingMethodContextGroup contextGroup in FilterBySettings(fmcSettings))
            {
                contextGroup.SynchronizePulsers();
            }
        }

        /// <summary>
        /// Forwards receiver synchronization to each group that uses the given settings.
        /// </summary>
        public void SynchronizeReceivers(IFullMatrixCaptureSettings fmcSettings)
        {
            foreach (TotalFocusingMethodContextGroup contextGroup in FilterBySettings(fmcSettings))
            {
                contextGroup.SynchronizeReceivers();
            }
        }

        /// <summary>
        /// Returns the smallest pulser aperture among groups using the settings, or 0 when none do.
        /// For example, apertures of 16, 8 and 32 give 8.
        /// </summary>
        public int GetGroupsMinimumPulserCount(IFullMatrixCaptureSettings fmcSettings)
        {
            var tfmGroups = FilterBySettings(fmcSettings).ToList();

            if (tfmGroups.Count == 0)
            {
                return 0;
            }

            int minimumPulserCount = int.MaxValue;
            foreach (TotalFocusingMethodContextGroup tfmGroup in tfmGroups)
            {
                minimumPulserCount = Math.Min(minimumPulserCount, tfmGroup.PulserAperture.Value);
            }

            return minimumPulserCount;
        }

        #endregion ITFMGroupsSynchronizer implementation

        #region ITfmTechnology implementation

        /// <summary>
        /// The editor works on the shared context group list held here, so it must be created after
        /// SetContextGroupList.
        /// </summary>
        public IFullMatrixCaptureSettingsEditor CreateFullMatrixCaptureSettingsEditor(IReadOnlyChoiceProperty<IGroup> groupSelector)
        {
            return new FullMatrixCaptureSettingsEditor(groupSelector, _contextGroupList);
        }

        /// <summary>
        /// Every group is switched to the new mode, then the device is reprogrammed with data
        /// clearing but no data area update. Gain is programmed once more after finalization.
        /// </summary>
        public void UpdateFmcMode(FmcMode fmcMode)
        {
            foreach (KeyValuePair<uint, ITotalFocusingMethodContextGroup> contextGroup in ContextGroups)
            {
                contextGroup.Value.UpdateFmcMode(fmcMode);
            }

            FinalizeContextGroupsUpdate(true, false);
            ProgramGain();
        }

        /// <summary>
        /// Every group takes the envelope flag, then reprogramming runs with data clearing and
        /// without a data area update.
        /// </summary>
        public void UpdateEnvelopeEnabled(bool envelopeEnabled)
        {
            foreach (KeyValuePair<uint, ITotalFocusingMethodContextGroup> contextGroup in ContextGroups)
            {
                contextGroup.Value.UpdateEnvelopeEnabled(envelopeEnabled);
            }

            FinalizeContextGroupsUpdate(true, false);
        }

        /// <summary>
        /// Box gates are edited directly on the shared context group list for the given gate and
        /// unit system.
        /// </summary>
        public IBoxGateEditor CreateGateEditor(IReadOnlyValueProperty<IGroup> groupSelector, GateID gateId, UnitSystem unitSystem)
        {
            return new BoxGateEditor(groupSelector, _contextGroupList, gateId, unitSystem);
        }

        /// <summary>
        /// The data source editor also reads from the shared context group list.
        /// </summary>
        public ITfmDataSourceEditor CreateDataSourceEditor(IReadOnlyValueProperty<IGroup> groupSelector)
        {
            return new TfmDataSourceEditor(groupSelector, _contextGroupList);
        }

        /// <summary>
        /// Notifies every group in the proxy, which forces the lazy proxy if it has not been
        /// created yet.
        /// </summary>
        public void OnInspectionTypeChanged()
        {
            foreach (var contextGroup in _contextGroups.Value)
            {
                contextGroup.Value.OnInspectionTypeChanged();
            }
        }
        #endregion ITfmTechnology implementation
    }
}
