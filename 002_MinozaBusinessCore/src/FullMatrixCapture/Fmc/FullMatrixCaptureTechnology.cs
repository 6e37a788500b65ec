/*
 * Coordinates full matrix capture acquisition. It owns a collection of capture settings keyed by
 * ID and drives the TFM context groups kept in a shared context group list, which must be supplied
 * through SetContextGroupList before any member that reads groups is used. Setup application,
 * probe and specimen changes, and group events all lead to FinalizeContextGroupsUpdate. Inside a
 * data pipeline scope, that method merges the settings, refreshes each group's zone, contexts and
 * delays, and then ProgramMatrixCapture writes mode, columns, voltage, gain, filter and pipeline
 * flags into the data programming configuration. An observable update strategy, switched by
 * OnStateChanged, decides whether zone and velocity changes reprogram at once or wait.
 */
using Minoza.Model.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Configuration;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FullMatrixCapture.BoxGate;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Specimen;
using BaseUtil.Net;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    /// <summary>
    /// Implements several technology interfaces on one object, so the same instance is handed to
    /// each settings object it creates. The constructor is protected, so instances come from the
    /// nested Factory or from derived types.
    /// </summary>
    internal class FullMatrixCaptureTechnology : IFullMatrixCaptureTechnology, ITfmTechnology, ITFMGroupsSynchronizer, IConfigurationGetter, IDisposable
    {
        /// <summary>
        /// Upper bound on plane wave imaging groups. GetMaximumGroupQuantity returns it for PWI
        /// captures, and GetVsaFiringLaws throws unless the group count equals it exactly.
        /// </summary>
        private const int MaximumPlaneWaveImagineGroupQuantity = 1;
        /// <summary>
        /// Settings keyed by their ID. ApplySetup clears and refills it, CreateContextGroup adds or
        /// replaces by ID, and RemoveFullMatrixCaptureSettings removes and disposes entries.
        /// </summary>
        private readonly FullMatrixCaptureSettingsCollection _settings;

        private readonly BusinessToDataComponentContextIdentifierConverter _contextIdConverter;
        private readonly ConfigurationParameter _groupConfigParam;
        private readonly IInternalDataFileArea _dataArea;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly INotificationLock _notificationLock;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// Public face of the update strategy. Reads return _computationZoneUpdateStrategyValue,
        /// and writes go through SetComputationZoneUpdateStrategy, so assigning Value also updates
        /// every group's zone.
        /// </summary>
        private readonly ObservableValue<ComputationZoneUpdateStrategy> _computationZoneUpdateStrategy;
        /// <summary>
        /// True when the calculator factory is the null implementation; it is handed to every group
        /// created afterwards.
        /// </summary>
        private readonly bool _disableCalculatorServices;
        private readonly IPulserVoltage _pulserVoltage;
        private readonly ITfmCalculator _calculator;
        private readonly ApplicationSequencesHelper _acquisitionSequencesHelper;
        /// <summary>
        /// Null until SetContextGroupList runs. TfmGroups and most methods dereference it without a
        /// check.
        /// </summary>
        private ContextGroupList _contextGroupList;
        private BusinessToDataComponentRowIdentifierConverter _rowIdConverter;
        private Specimen.Specimen _specimen;
        /// <summary>
        /// Backing value of the strategy observable. It is also passed to each new context group as
        /// its starting strategy.
        /// </summary>
        private ComputationZoneUpdateStrategy _computationZoneUpdateStrategyValue;
        /// <summary>
        /// Copied into each new group at creation and pushed to existing groups by the
        /// UpdateAimOnChange setter.
        /// </summary>
        private bool _updateAimOnChange;
        private State _currentState;
        /// <summary>
        /// True only while ApplySetup runs. FinalizeContextGroupsUpdate passes it to each group's
        /// delay calculation.
        /// </summary>
        private bool _isApplyingSetup;
        public event InvalidTfmDelaysHandler InvalidTfmDelays;

        /// <summary>
        /// Mode of the first settings entry in enumeration order, or FMC_Mode_Real when there are
        /// none. New settings receive it, so they start in the mode already in use.
        /// </summary>
        private FmcMode CurrentFmcMode
        {
            get
            {
                return Settings.Count > 0 ? Settings.First().Value.FmcMode : FmcMode.FMC_Mode_Real;
            }
        }

        /// <summary>
        /// Filtered view that is re-evaluated on each enumeration. Callers that need a stable set,
        /// such as FinalizeContextGroupsUpdate, copy it to a list first.
        /// </summary>
        private IEnumerable<TotalFocusingMethodContextGroup> TfmGroups
        {
            get { return _contextGroupList.FilterByType<TotalFocusingMethodContextGroup>(); }
        }

        internal IObservableValue<ComputationZoneUpdateStrategy> ComputationZoneUpdateStrategy
        {
            get { return _computationZoneUpdateStrategy; }
        }

        internal bool ConfigureOnProbeChange { get; private set; }

        internal bool ConfigureOnSpecimenChange { get; private set; }

        internal bool IsZoneMovingWithProbe { get; }

        internal ContextGroupList ContextGroups
        {
            get { return _contextGroupList; }
        }

        /// <summary>
        /// Flag that makes specimen and probe changes request an aim update on groups. The setter
        /// also pushes the new value to every existing TFM group.
        /// </summary>
        internal bool UpdateAimOnChange
        {
            get { return _updateAimOnChange; }
            set
            {
                // No-op when unchanged, so groups are only touched on a real transition.
                if (_updateAimOnChange == value)
                {
                    return;
                }

                _updateAimOnChange = value;
                // The constructor sets this property before any context group list exists, so the
                // null list is skipped here instead of being enumerated.
                if (ContextGroups == null)
                {
                    return;
                }

                foreach (TotalFocusingMethodContextGroup group in TfmGroups)
                {
                    group.UpdateAimOnChange = value;
                }
            }
        }

        public IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> Connectors { get; }

        public IFullMatrixCaptureSettingsCollection Settings
        {
            get { return _settings; }
        }

        public bool IsPhaseCoherenceSupported { get; }

        /// <summary>
        /// Indicates whether FMC project supports plane wave imaging or not
        /// </summary>
        public bool IsPlaneWaveImagingSupported { get; }

        /// <summary>
        /// The calculator is created once here and shared by every group. Settings start empty, and
        /// the strategy starts at FixedStepAndProgrammingOnUpdate.
        /// </summary>
        protected FullMatrixCaptureTechnology(ConfigurationParameter groupConfigParam,
                                              IInternalDataFileArea dataArea,
                                              IDataPipelineScopeFactory dataPipelineScopeableFactory,
                                              Specimen.Specimen specimen,
                                              DeviceCapabilities deviceCapabilities,
                                              IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> connectors,
                                              ISetupChangedEventRaiser setupChangedEventRaiser,
                                              INotificationLock notificationLock,
                                              ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
                                              ITfmCalculatorFactory calculatorFactory,
                                              BusinessToDataComponentContextIdentifierConverter contextIdConverter,
                                              State currentState,
                                              ApplicationSequencesHelper acquisitionSequencesHelper,
                                              IPulserVoltage pulserVoltage)
        {
            // An empty connector dictionary is rejected before any field is assigned.
            if (connectors.Count == 0)
            {
                throw new ArgumentException("No connector in the dictionary.");
            }

            groupConfigParam.ThrowIfNull();
            probeAssemblyIdentifierGenerator.ThrowIfNull();
            notificationLock.ThrowIfNull();
            // Decided by the concrete factory type, before the calculator is created.
            _disableCalculatorServices = (calculatorFactory is NullTfmCalculatorFactory);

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

            _calculator = calculatorFactory.Create();

            _settings = new FullMatrixCaptureSettingsCollection(setupChangedEventRaiser, _deviceCapabilities, _dataPipelineScopeableFactory);

            // Assigned directly to the backing field, so SetComputationZoneUpdateStrategy does not
            // run and no group is touched while the group list is still unset.
            _computationZoneUpdateStrategyValue = Fmc.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate;

            // The getter lambda reads the backing field and the setter delegates to
            // SetComputationZoneUpdateStrategy, which keeps the field and the group zones in step.
            var computationZoneUpdateStrategyBuilder = new ObservableValueBuilder<ComputationZoneUpdateStrategy>(".ctor");
            _computationZoneUpdateStrategy = computationZoneUpdateStrategyBuilder
                                               .SetValue(() => _computationZoneUpdateStrategyValue, SetComputationZoneUpdateStrategy)
                                               .BuildResult(nameof(ComputationZoneUpdateStrategy));

            // ConfigureOnSpecimenChange keeps its default of false here. Only OnStateChanged
            // assigns it.
            ConfigureOnProbeChange = true;
            UpdateAimOnChange = false;

            // Supported when capabilities are not enforced, or when the device lists any one of
            // three phase modes. For example, with AdjustToDeviceCapabilities false the result is
            // true whatever the mode list holds.
            IsPhaseCoherenceSupported = !deviceCapabilities.AdjustToDeviceCapabilities
                                        || deviceCapabilities.FullMatrixCaptureCapabilities.FmcModes.Contains(FmcMode.FMC_Mode_Real_Img_Phase)
                                        || deviceCapabilities.FullMatrixCaptureCapabilities.FmcModes.Contains(FmcMode.FMC_Mode_Real_Phase)
                                        || deviceCapabilities.FullMatrixCaptureCapabilities.FmcModes.Contains(FmcMode.FMC_Mode_Phase);

            // Depends only on whether the device's capture types include PlaneWaveImaging.
            IsPlaneWaveImagingSupported = deviceCapabilities.FullMatrixCaptureCapabilities.MatrixCaptureTypes.Contains(MatrixCaptureType.PlaneWaveImaging);
        }

        /// <summary>
        /// Releases the settings collection and the strategy observable. Context groups are
        /// disposed one by one through DetachGroup, not here.
        /// </summary>
        public void Dispose()
        {
            _settings.Dispose();
            _computationZoneUpdateStrategy.Dispose();
        }

        /// <summary>
        /// Snapshots every settings entry and every TFM group into one setup object, in the
        /// collections' enumeration order. ApplySetup rebuilds from this shape.
        /// </summary>
        public virtual FullMatrixCaptureTechnologySetup ExtractSetup()
        {
            var settingsSetups = _settings.Values.Select(setting => setting.ExtractSetup()).ToList();
            var contextGroupSetups = TfmGroups.Select(contextGroup => contextGroup.ExtractSetup()).ToList();

            return new FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = settingsSetups,
                ContextGroupSetups = contextGroupSetups
            };
        }

        /// <summary>
        /// Rebuilds all settings first, then creates the groups that reference them by settings ID,
        /// and finally programs once. _isApplyingSetup brackets the whole run so the delay
        /// calculation can tell that a setup is being applied.
        /// </summary>
        public virtual void ApplySetup(FullMatrixCaptureTechnologySetup newSetup)
        {
            _isApplyingSetup = true;
            // Existing settings are dropped before rebuilding, so the setup's settings replace
            // them entirely.
            _settings.Clear();
            foreach (var settingsSetup in newSetup.SettingsSetups)
            {
                IPhasedArrayProbeAssembly probeAssembly;
                IPhasedArrayConnector connector;
                // The probe assembly is looked up with an identifier built from the saved
                // connector identifier.
                var probeAssemblyIdentifier = new ProbeAssemblyIdentifier(settingsSetup.ConnectorIdentifier);
                
                // Throws InvalidOperationException when no connected probe assembly matches, which
                // stops the setup part-way through.
                if (!TryGetConnector(probeAssemblyIdentifier, out probeAssembly, out connector))
                {
                    throw new InvalidOperationException($"Could not find connector with id {settingsSetup.Identifier}");
                }

                var newSetttings = InternalCreateSettings((uint)settingsSetup.Identifier, connector.Identifier, probeAssembly.Identifier, probeAssembly);
                
                // The entry is registered under its ID before its saved values are applied. The
                // group loop below looks settings up by that ID.
                _settings.Add(newSetttings.ID, newSetttings);
                newSetttings.ApplySetup(settingsSetup);
            }

            foreach (var contextGroupSetup in newSetup.ContextGroupSetups)
            {
                // FullMatrixCaptureSettingsIdentifier must match an ID added in the loop above.
                var settings = _settings[(uint)contextGroupSetup.FullMatrixCaptureSettingsIdentifier];
                // The setup identifier fills both parts of the group identifier.
                var group = InternalCreateContextGroup(new GroupIdentifier((uint)contextGroupSetup.Identifier, (uint)contextGroupSetup.Identifier), settings);
                // Called before the group joins the list and before its setup is applied.
                group.ComputationZone.DisableInternalEventsForGUI();
                _contextGroupList.Add(group);
                group.ApplySetup(contextGroupSetup);
                // Both ID maps are refreshed after each group is added, so the new group is mapped
                // before ProgramMatrixCapture converts its context IDs.
                _contextIdConverter.UpdateMap();
                _rowIdConverter.UpdateMap();

                IPhasedArrayProbeAssembly probeAssembly;
                IPhasedArrayProbe probe;
                IPhasedArrayConnector connector;
                // The result is not checked. The settings were built from this same probe
                // assembly, so it is expected to be found.
                TryGetConnector(group.FullMatrixCaptureSettings.ProbeAssemblyIdentifier, out probeAssembly, out connector);
                probe = probeAssembly.ConfiguredProbePulser.Value;

                group.UpdateWedgeInformation(probe);
                group.UpdateCalculatorParameters(_specimen, probe);
            }

            // Programming runs only when at least one group was restored. Single requires exactly
            // one settings entry and throws InvalidOperationException otherwise. The data clear
            // follows the settings' IsSparseApplied flag, and the data area is always updated.
            if (newSetup.ContextGroupSetups.Count > 0)
            {
                var settings = _settings.Values.Single();
                FinalizeContextGroupsUpdate(settings.IsSparseApplied, true);
            }

            _isApplyingSetup = false;
        }

        /// <summary>
        /// Validates that the connector belongs to this technology and builds settings for it. The
        /// result is not added to the settings collection here.
        /// </summary>
        public IFullMatrixCaptureSettings CreateSettings(uint identifier, IPhasedArrayConnector connector)
        {
            var newSettings = InternalCreateSettings(identifier, connector);
            
            return newSettings;
        }

        /// <summary>
        /// Groups are matched through Equals on their settings object, so all groups sharing one
        /// capture are returned.
        /// </summary>
        private IEnumerable<TotalFocusingMethodContextGroup> FilterBySettings(IFullMatrixCaptureSettings fullMatrixCaptureSettings)
        {
            return TfmGroups.Where(contextGroup => contextGroup.FullMatrixCaptureSettings.Equals(fullMatrixCaptureSettings));
        }

        /// <summary>
        /// Swaps the specimen and refreshes each group in order: calculator, specimen, material,
        /// zone limits, then the probe-derived configuration, grid, wedge and VSA defaults. Aim
        /// updates are requested only when UpdateAimOnChange is set. This method does not program
        /// the hardware itself.
        /// </summary>
        public void SetSpecimen(Specimen.Specimen specimen)
        {
            _specimen = specimen;
            foreach (var tfmContextGroup in TfmGroups)
            {
                tfmContextGroup.Calculator = _calculator;
                tfmContextGroup.SetSpecimen(specimen);
                // Dereferences the specimen without a check, so a non-null specimen is required
                // whenever groups exist.
                tfmContextGroup.SetMaterial(_specimen.GetPart().MaterialClass);

                // Zone limits are adjusted to the new specimen before the probe-dependent
                // information is recomputed.
                AdjustZoneLimits(tfmContextGroup);
                
                IPhasedArrayProbeAssembly probeAssembly;
                IPhasedArrayConnector connector;
                // The lookup result is ignored; the group's settings must name an existing probe
                // assembly.
                TryGetConnector(tfmContextGroup.FullMatrixCaptureSettings.ProbeAssemblyIdentifier, out probeAssembly, out connector);
                var phasedArrayProbe = probeAssembly.ConfiguredProbePulser.Value;

                tfmContextGroup.UpdateConfigurationInformation(_specimen, phasedArrayProbe);
                tfmContextGroup.UpdateGridInformationForAim(_specimen, phasedArrayProbe);
                tfmContextGroup.UpdateWedgeInformation(phasedArrayProbe);
                tfmContextGroup.SetVsaFiringLawDefaultParametersFromProbe(phasedArrayProbe);

                if (UpdateAimOnChange)
                {
                    tfmContextGroup.RequestUpdateAim();
                }
            }
        }

        /// <summary>
        /// Programs the context groups.
        /// </summary>
        /// <param name="clearData"></param>
        /// <param name="updateDataArea"></param>
        public void FinalizeContextGroupsUpdate(bool clearData, bool updateDataArea)
        {

            // Always combines settings.
            FinalizeContextGroupsUpdate(true, clearData, updateDataArea);
        }

        /// <summary>
        /// Programs the context groups.
        /// </summary>
        /// <param name="shouldCombineSettings">Should combine settings or not. We can ignore the combination of settings when we
        /// know the update will not change their values, like when we only change velocities.</param>
        /// <param name="clearData">Indicates to clear data or not.</param>
        /// <param name="updateDataArea">Update the data area. False to not update.</param>
        public virtual void FinalizeContextGroupsUpdate(bool shouldCombineSettings, bool clearData, bool updateDataArea)
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Info, "FullMatrixCaptureTechnology.FinalizeContextGroupsUpdate");
            // A clear is requested only when both the caller asks for it and the factory reports
            // that it can clear. For example, clearData true with IsClearable false opens the
            // scope without clearing.
            var scopedClearData = clearData && _dataPipelineScopeableFactory.IsClearable;
            // All group updates and programming run inside this scope. Invalid delays are reported
            // only after the scope ends.
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(scopedClearData))
            {
                // Snapshot taken so that combining, per-group updates and programming all see the
                // same set of groups.
                var contextGroups = TfmGroups.ToList();
                if (shouldCombineSettings)
                {
                    // Settings are merged before the per-group updates, so each group is refreshed
                    // against the combined capture.
                    FullMatrixCaptureSettingsCombiner.BuildSingleCompatibleFmc(Settings, contextGroups, _deviceCapabilities);
                }

                foreach (TotalFocusingMethodContextGroup contextGroup in contextGroups)
                {
                    // Per group, the order is zone, contexts, current column, the optional data
                    // area, and then delays. The delay call receives whether a data file is
                    // loading and whether a setup is being applied.
                    contextGroup.UpdateComputationZone();
                    contextGroup.UpdateContexts();
                    contextGroup.UpdateCurrentColumnIndex();
                    if (updateDataArea)
                    {
                        contextGroup.UpdateDataArea();
                    }

                    contextGroup.TryCalculateDelays(_acquisitionSequencesHelper.LoadingDataFile, _isApplyingSetup);

                }

                // temporary solution for timebase calculation, the overall one should be sum of those
                var fmcSettings = _settings.Values.Single();
                // Single requires exactly one settings entry. Only the groups using that entry
                // contribute to the transmission and reception time-of-flight intervals.
                var usedGroups = FilterBySettings(fmcSettings).ToArray();
                fmcSettings.UpdateIntervalTimeOfFlightInTransmission(usedGroups.Select(g => g.IntervalTimeOfFlightInTransmission));
                fmcSettings.UpdateIntervalTimeOfFlightInReception(usedGroups.Select(g => g.IntervalTimeOfFlightInReception));

                // Programming receives every group in the snapshot, not only usedGroups.
                ProgramMatrixCapture(contextGroups, fmcSettings);
            }

            // Runs even when no group was programmed, because it scans the whole context group
            // list itself.
            HandleInvalidTfmDelays();
        }

        /// <summary>
        /// Gets the probe type of the probe assembly with a specific id.
        /// </summary>
        /// <param name="identifier">The probe assembly id.</param>
        /// <returns>The probe type.</returns>
        public ProbeType? GetProbeType(ProbeAssemblyIdentifier identifier)
        {
            // Returns null when no connector holds a probe assembly with this identifier.
            IPhasedArrayProbeAssembly probeAssembly;
            IPhasedArrayConnector connector;
            if (TryGetConnector(identifier, out probeAssembly, out connector))
            {
                return probeAssembly.ConfiguredProbePulser.Value.ProbeType;
            }

            return null;
        }

        public bool IsAxial()
        {
            return _specimen.IsAxial();
        }

        /// <summary>
        /// Plates accept every available skew and return true even when the list is empty. Axial
        /// pipes keep multiples of 90, axial bars keep 0 and 180, circumferential cylinders keep 90
        /// and 270, and any other specimen throws NotSupportedException. For example, an axial bar
        /// with skews {0, 45, 90} yields {0} and returns true.
        /// </summary>
        public bool IsTotalFocusingMethodSupported(ISpecimen specimen, IReadOnlyList<double> availableSkews, out IReadOnlyList<double> supportedSkews)
        {
            // Checked first, so a plate never reaches the other shape tests.
            if (specimen.IsPlate())
            {
                supportedSkews = availableSkews;
                return true;
            }

            if (specimen.IsAxialPipe())
            {
                supportedSkews = CreateAllMultipleOf90Skews(availableSkews);
            }
            else if (specimen.IsAxialBar())
            {
                supportedSkews = CreateZeroOr180Skews(availableSkews);
            }
            else if (specimen.IsCircumferentialCylinder())
            {
                supportedSkews = Create270Or90Skews(availableSkews);
            }
            else
            {
                throw new NotSupportedException();
            }

            // False when filtering removed every skew.
            return supportedSkews.Count > 0;
        }

        /// <summary>
        /// For each settings entry on the changed probe assembly, the aperture, pulser frequency
        /// and every dependent group are refreshed, then sparsity is recomputed.
        /// SetIsConfiguringProbe brackets this work.
        /// </summary>
        public void OnConfiguredProbeChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IPhasedArrayProbeAssembly probeAssembly;
            IPhasedArrayConnector connector;
            if (TryGetConnector(probeAssemblyIdentifier, out probeAssembly, out connector))
            {
                IPhasedArrayProbe currentProbe = probeAssembly.ConfiguredProbePulser.Value;
                // Without a configured probe, the refresh is skipped but the reprogramming below
                // can still run.
                if (currentProbe != null)
                {
                    foreach (FullMatrixCaptureSettings fmcSettings in _settings.Values.Where(fmcSettings => fmcSettings.ProbeAssemblyIdentifier == probeAssemblyIdentifier))
                    {
                        fmcSettings.SetIsConfiguringProbe(true);
                        fmcSettings.DefineApertureForConnectedProbe(currentProbe);
                        fmcSettings.UpdatePulserFrequencyWithProbeFrequency(currentProbe);

                        foreach (var group in FilterBySettings(fmcSettings))
                        {
                            group.SetProbeFrequency(currentProbe.Pulser.InspectionFrequency);
                            group.SetProbeConfigurationType(currentProbe.ProbeConfigurationType);
                            group.UpdateConfigurationInformation(_specimen, currentProbe);
                            // The aperture is reinitialised after the configuration information is
                            // updated and before rays, grid and wedge are recomputed.
                            group.ReinitializeAperture();
                            group.UpdateRayInformation();
                            group.UpdateGridInformationForAim(_specimen, currentProbe);
                            group.UpdateWedgeInformation(currentProbe);
                            group.SetVsaFiringLawDefaultParametersFromProbe(currentProbe);
                            if (UpdateAimOnChange)
                            {
                                group.RequestUpdateAim();
                            }
                        }

                        // Sparsity availability is recomputed after all groups on this capture are
                        // refreshed, and then the optimal value is chosen.
                        fmcSettings.UpdateMatrixSparsityAvailability();
                        fmcSettings.SetOptimalSparsity();
                        fmcSettings.SetIsConfiguringProbe(false);
                    }
                }
            }

            // Reprograms with clearData and updateDataArea both true. This happens whether or not
            // the probe assembly was found, as long as groups exist and probe changes are
            // configured; OnStateChanged turns this off in Analysis.
            if (TfmGroups.Any() && ConfigureOnProbeChange)
            {
                FinalizeContextGroupsUpdate(true, true);
            }
        }

        /// <summary>
        /// Skipped entirely when the calculator is the null implementation. Otherwise it collects
        /// one entry per TFM group whose pair coefficients are invalid and raises InvalidTfmDelays
        /// once with all of them, or not at all when every group is valid.
        /// </summary>
        public void HandleInvalidTfmDelays()
        {
            if (HaveNullCalculator())
            {
                return;
            }

            var groupsInformation = new List<GroupInformation>();
            foreach (IContextGroup basicContextGroup in _contextGroupList)
            {
                HandleInvalidDelays(basicContextGroup, groupsInformation);
            }

            if (groupsInformation.Count != 0)
            {
                NotifyInvalidTfmDelays(groupsInformation);
            }
        }

        /// <summary>
        /// Forwards to each group sharing the given settings; the receiver variant below works the
        /// same way.
        /// </summary>
        public void SynchronizePulsers(IFullMatrixCaptureSettings fmcSettings)
        {
            foreach (TotalFocusingMethodContextGroup contextGroup in FilterBySettings(fmcSettings))
            {
                contextGroup.SynchronizePulsers();
            }
        }

        public void SynchronizeReceivers(IFullMatrixCaptureSettings fmcSettings)
        {
            foreach (TotalFocusingMethodContextGroup contextGroup in FilterBySettings(fmcSettings))
            {
                contextGroup.SynchronizeReceivers();
            }
        }

        /// <summary>
        /// Smallest pulser aperture among the groups sharing these settings, or 0 when none do. For
        /// example, apertures 16 and 32 give 16.
        /// </summary>
        public int GetGroupsMinimumPulserCount(IFullMatrixCaptureSettings fmcSettings)
        {
            var groups = FilterBySettings(fmcSettings).ToList();
            if (groups.Count == 0)
            {
                return 0;
            }

            // Seeded with int.MaxValue so the first group's aperture always replaces it.
            int minimumPulserCount = int.MaxValue;
            foreach (var group in groups)
            {
                minimumPulserCount = System.Math.Min(minimumPulserCount, group.PulserAperture.Value);
            }

            return minimumPulserCount;
        }

        /// <summary>
        /// Each editor factory hands over the shared context group list, so edits act on the live
        /// groups.
        /// </summary>
        public IFullMatrixCaptureSettingsEditor CreateFullMatrixCaptureSettingsEditor(IReadOnlyChoiceProperty<IGroup> groupSelector)
        {
            return new FullMatrixCaptureSettingsEditor(groupSelector, _contextGroupList, _dataPipelineScopeableFactory, this, _currentState);
        }

        public IBoxGateEditor CreateGateEditor(IReadOnlyValueProperty<IGroup> groupSelector, GateID gateId, UnitSystem unitSystem)
        {
            return new BoxGateEditor(groupSelector, _contextGroupList, gateId, unitSystem);
        }

        public ITfmDataSourceEditor CreateDataSourceEditor(IReadOnlyValueProperty<IGroup> groupSelector)
        {
            return new TfmDataSourceEditor(groupSelector, _contextGroupList);
        }

        public IVsaFiringLawEditor CreateVsaFiringLawEditor(IReadOnlyValueProperty<IGroup> groupSelector)
        {
            // The VSA editor's callback reprograms without combining settings, with data clearing
            // and a data area update.
            return new VsaFiringLawEditor(groupSelector, _contextGroupList, () => FinalizeContextGroupsUpdate(false, true), _currentState);
        }

        public void OnInspectionTypeChanged()
        {
            foreach (ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup in _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>())
            {
                totalFocusingMethodContextGroup.OnInspectionTypeChanged();
            }
        }

        /// <summary>
        /// With no settings, the null-conditional yields null, which differs from PlaneWaveImaging,
        /// so the device maximum is returned. Only a PWI capture type on the first settings entry
        /// limits the count to 1.
        /// </summary>
        public int GetMaximumGroupQuantity()
        {
            FullMatrixCaptureSettings settings = _settings.Values.FirstOrDefault();
            if (settings?.MatrixCaptureType != MatrixCaptureType.PlaneWaveImaging)
            {
                return _deviceCapabilities.MaximumTfmGroupQuantity;
            }

            //for now we only support 1 group of PWI
            return MaximumPlaneWaveImagineGroupQuantity;
        }
        
        /// <summary>
        /// The row converter must be non-null; the list is stored unchecked. ApplySetup refreshes
        /// both the row converter and the context converter after each added group.
        /// </summary>
        internal void SetContextGroupList(ContextGroupList contextGroupList, BusinessToDataComponentRowIdentifierConverter rowIdConverter)
        {
            rowIdConverter.ThrowIfNull();

            _contextGroupList = contextGroupList;
            _rowIdConverter = rowIdConverter;
        }

        /// <summary>
        /// Throws ArgumentException unless the connector is one of Connectors. The probe assembly
        /// ID is built from the connector's own identifier, so an assembly with that identifier
        /// must exist.
        /// </summary>
        internal FullMatrixCaptureSettings InternalCreateSettings(uint id, IPhasedArrayConnector connector)
        {
            ValidateConnector(connector);

            var phasedArrayProbeAssemblyId = new ProbeAssemblyIdentifier(connector.Identifier.Identifier);
            var newSettings = InternalCreateSettings(id, connector.Identifier, phasedArrayProbeAssemblyId); 
            
            return newSettings;
        }

        /// <summary>
        /// The settings take the group's identifier as their ID and are stored through the indexer,
        /// replacing any entry with the same ID. The returned group is not added to the context
        /// group list here.
        /// </summary>
        internal virtual TotalFocusingMethodContextGroup CreateContextGroup(GroupIdentifier groupId, ConnectorIdentifier rootConnectorIdentifier, ProbeAssemblyIdentifier probeAssemblyId)
        {
            var settings = InternalCreateSettings(groupId.Identifier, rootConnectorIdentifier, probeAssemblyId);
            settings.SetOptimalSparsity();
            _settings[settings.ID] = settings;
            return InternalCreateContextGroup(groupId, settings);
        }

        /// <summary>
        /// Programs immediately only under FixedStepAndProgrammingOnUpdate. The setup-changed event
        /// is raised in every case.
        /// </summary>
        internal void GroupAdded(TotalFocusingMethodContextGroup group)
        {
            if (IsProgrammingOnComputationZoneUpdate())
            {
                FinalizeContextGroupsUpdate(true, true);
            }

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        internal void GroupRemoved(TotalFocusingMethodContextGroup group)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        internal void UpdateAllAim()
        {
            foreach (TotalFocusingMethodContextGroup group in TfmGroups)
            {
                group.RequestUpdateAim();
            }
        }

        /// <summary>
        /// Analysis freezes the configuration: programming on zone updates stops, probe and
        /// specimen changes no longer reconfigure, and aim updates are turned on and requested for
        /// all groups. Any other state reverses this, which also replaces an AutoStep strategy with
        /// FixedStepAndProgrammingOnUpdate.
        /// </summary>
        internal void OnStateChanged(State state)
        {
            _currentState = state;

            bool isFreeze = _currentState == State.Analysis;
            // Assigning through the observable routes to SetComputationZoneUpdateStrategy, so
            // every group's zone strategy follows.
            ComputationZoneUpdateStrategy.Value = isFreeze ? Fmc.ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate : Fmc.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate;

            ConfigureOnProbeChange = !isFreeze;
            ConfigureOnSpecimenChange = !isFreeze;
            UpdateAimOnChange = isFreeze;

            if (isFreeze)
            {
                UpdateAllAim();
            }
        }

        internal void DetachGroup(TotalFocusingMethodContextGroup group)
        {
            // Settings are removed and disposed first, unless another group shares them (the
            // groups are merged into one capture). Handlers are then detached so the disposed
            // group no longer triggers reprogramming.
            if (!TfmGroups.Any(other => other != group && other.FullMatrixCaptureSettings == group.FullMatrixCaptureSettings))
            {
                RemoveFullMatrixCaptureSettings(group.FullMatrixCaptureSettings);
            }
            // These four handlers match the subscriptions made in InternalCreateContextGroup. The
            // group itself is not taken out of the context group list here.
            group.ComputationZoneChanged -= OnComputationZoneChanged;
            group.VelocitiesChanged -= OnVelocitiesChanged;
            group.PulsersChanged -= OnGroupPulsersChanged;
            group.ReceiversChanged -= OnGroupReceiversChanged;
            group.Dispose();
        }
        
        /// <summary>
        /// Returns an empty wrapper when programming on update is already off. Otherwise the first
        /// action suspends programming, and the second restores it and runs one full update with
        /// data cleared.
        /// </summary>
        internal ScopeWrapper GetProgrammingScopeWrapper()
        {
            if (!IsProgrammingOnComputationZoneUpdate())
            {
                return ScopeWrapper.Empty;
            }

            return new ScopeWrapper(
                () => ComputationZoneUpdateStrategy.Value = Fmc.ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate,
                () =>
                {
                    ComputationZoneUpdateStrategy.Value = Fmc.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate;
                    FinalizeContextGroupsUpdate(true, true);
                }
                );
        }

        private bool IsProgrammingOnComputationZoneUpdate()
        {
            return ComputationZoneUpdateStrategy.Value == Fmc.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate;
        }

        /// <summary>
        /// Yields nulls unless the capture is plane wave imaging. In that case exactly one group is
        /// required, and its VSA delays and firing law are returned.
        /// </summary>
        private static void GetVsaFiringLaws(IReadOnlyList<TotalFocusingMethodContextGroup> totalFocusingMethodContextGroups,
                                             IFullMatrixCaptureSettings fmcSettings,
                                             out IReadOnlyList<IReadOnlyList<double>> vsaDelays,
                                             out IVsaFiringLaw vsaFiringLaw)
        {
            vsaDelays = null;
            vsaFiringLaw = null;

            if (fmcSettings.MatrixCaptureType != MatrixCaptureType.PlaneWaveImaging)
            {
                return;
            }

            if (totalFocusingMethodContextGroups.Count != MaximumPlaneWaveImagineGroupQuantity)
            {
                throw new InvalidOperationException("There can be only on PWI group for now.");
            }

            var group = totalFocusingMethodContextGroups[0];
            vsaDelays = group.VsaDelays;
            vsaFiringLaw = group.VsaFiringLaw;
        }

        /// <summary>
        /// Fixed order: reset the contexts, mix every group's mode into one compatible FMC mode,
        /// update the settings' data producer, collect each group's column IDs and apply them, then
        /// voltage, gain, filter, pipeline flags and digital input activation.
        /// </summary>
        private void ProgramMatrixCapture(List<TotalFocusingMethodContextGroup> totalFocusingMethodContextGroups, FullMatrixCaptureSettings fmcSettings)
        {
            IDataLayerTotalFocusingMethodConfiguration tfmConfig = _groupConfigParam.DataProgramming.Configuration.TotalFocusingMethod;
            tfmConfig.ResetContexts();

            TfmModeMixer tfmModeMixer = new TfmModeMixer();

            foreach (var group in totalFocusingMethodContextGroups)
            {
                // Each group contributes its envelope flag and TFM mode. The mixer returns a
                // single mode that is compatible with all of them.
                tfmModeMixer.MixGroupMode(group.IsEnvelopeEnabled, group.TfmMode);
            }

            FmcMode fmcMode = tfmModeMixer.GetCompatibleFmcMode();

            GetVsaFiringLaws(totalFocusingMethodContextGroups, fmcSettings, out IReadOnlyList<IReadOnlyList<double>> vsaDelays, out IVsaFiringLaw vsaFiringLaw);
            // VSA data is null for captures that are not PWI.
            fmcSettings.UpdateDataProducer(fmcMode, vsaDelays, vsaFiringLaw);

            var allTfmContexts = new List<uint>();
            foreach (var group in totalFocusingMethodContextGroups)
            {
                // set of columns associated with that group
                var tfmContext = group.ContextCollection.OrderBy(pair => pair.Key).First().Value;
                uint associatedContextId = _contextIdConverter.ToDataComponent(group, tfmContext.ID);
                List<uint> tfmContextIdentifiers = group.UpdateDataProducer(associatedContextId);

                allTfmContexts.AddRange(tfmContextIdentifiers);

                // ExtractMapFromPhasedArrayRow after addition of the context to data producer so the map is up to date.
                group.ForceRaisePipelineConfigurationChanged();
            }

            // Columns from all groups are applied in one call, in group order.
            tfmConfig.ApplyTotalFocusingMethodColumns(allTfmContexts);

            SetPulserVoltage();

            ProgramGain();

            SetFilter(fmcSettings);

            _groupConfigParam.DataProgramming.SetAcquisitionPipelineConfig(false,
                                                                           false,
                                                                           true,
                                                                           true,
                                                                           true);

            _groupConfigParam.DataProgramming.Configuration.ActivateDigitalInputData();
        }

        /// <summary>
        /// Removed by ID, then disposed only when it is the concrete settings type.
        /// </summary>
        private void RemoveFullMatrixCaptureSettings(IFullMatrixCaptureSettings fmcSettings)
        {
            _settings.Remove(fmcSettings.ID);
            (fmcSettings as FullMatrixCaptureSettings)?.Dispose();
        }

        /// <summary>
        /// The probe assembly identifier must match an assembly on one of the connectors, because
        /// the lookup result is not checked before use.
        /// </summary>
        private FullMatrixCaptureSettings InternalCreateSettings(
            uint id,
            ConnectorIdentifier rootConnectorIdentifier, ProbeAssemblyIdentifier childProbeAssemblyId)
        {
            IPhasedArrayProbeAssembly connector;
            IPhasedArrayConnector phasedArrayConnector;
            TryGetConnector(childProbeAssemblyId, out connector, out phasedArrayConnector);

            return InternalCreateSettings(id, rootConnectorIdentifier, childProbeAssemblyId, connector);
        }

        /// <summary>
        /// The pulser frequency and aperture come from the assembly's configured probe, and the
        /// current FMC mode is inherited. The technology itself is passed twice as a constructor
        /// argument.
        /// </summary>
        private FullMatrixCaptureSettings InternalCreateSettings(
            uint id,
            ConnectorIdentifier rootConnectorIdentifier, ProbeAssemblyIdentifier childProbeAssemblyId, IPhasedArrayProbeAssembly childProbeAssembly)
        {
            var settings = new FullMatrixCaptureSettings(id, _groupConfigParam, rootConnectorIdentifier, childProbeAssemblyId, 
                                                         _deviceCapabilities, childProbeAssembly.ConfiguredProbePulser.Value.Pulser.InspectionFrequency, this, this, CurrentFmcMode);

            settings.DefineApertureForConnectedProbe(childProbeAssembly.ConfiguredProbePulser.Value);

            return settings;
        }

        /// <summary>
        /// Builds a group with the shared calculator, the current strategy value and the aim flag.
        /// It then wires the four change handlers that DetachGroup removes and applies the specimen
        /// material, zone shift, wedge, VSA defaults and calculator parameters.
        /// </summary>
        private TotalFocusingMethodContextGroup InternalCreateContextGroup(GroupIdentifier groupId, IFullMatrixCaptureSettings fullMatrixCaptureSettings)
        {
            IPhasedArrayProbeAssembly connectorSlot;
            IPhasedArrayConnector connector;
            TryGetConnector(fullMatrixCaptureSettings.ProbeAssemblyIdentifier, out connectorSlot, out connector);
            var probePositioning = connectorSlot.ProbePositioningPulser;
            IPhasedArrayProbe probe = connectorSlot.ConfiguredProbePulser.Value;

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
                                                   _disableCalculatorServices) { UpdateAimOnChange = _updateAimOnChange,
                                                                                 Calculator = _calculator};

           
            group.ComputationZoneChanged += OnComputationZoneChanged;
            
            // Material is set only when a specimen is present; construction itself accepts a null
            // specimen.
            if (_specimen != null)
            {
                group.SetMaterial(_specimen.GetPart().MaterialClass);
            }

            group.VelocitiesChanged += OnVelocitiesChanged;
            group.PulsersChanged += OnGroupPulsersChanged;
            group.ReceiversChanged += OnGroupReceiversChanged;
            SetIsZoneMovingWithProbeForContextGroup(group, probePositioning);
            group.UpdateWedgeInformation(probe);
            group.SetVsaFiringLawDefaultParametersFromProbe(probe);
            group.UpdateCalculatorParameters(_specimen, probe);
            
            return group;
        }

        /// <summary>
        /// The zone is shifted only when it does not move with the probe and the group's index
        /// offset is not approximately zero.
        /// </summary>
        private void SetIsZoneMovingWithProbeForContextGroup(TotalFocusingMethodContextGroup contextGroup, Mechanical.IProbePositioning probePositioning)
        {
            if (!IsZoneMovingWithProbe && !contextGroup.IndexOffset.Value.AreApproximatelyEqual(0))
            {
                AdjustComputationZoneForContextGroup(contextGroup, probePositioning);
            }
        }

        /// <summary>
        /// Computes the axial, radial and circumferential shifts from the probe position and
        /// specimen. Only the axial and circumferential shifts move the zone, and 0 is passed in
        /// the position of the second axis.
        /// </summary>
        private static void AdjustComputationZoneForContextGroup(TotalFocusingMethodContextGroup contextGroup, Mechanical.IProbePositioning probePositioning)
        {
            double axialShift, circumferentialShift, radialShift;
            TotalFocusingMethodContextGroup.GetTransformation(probePositioning, contextGroup.Specimen, out axialShift, out radialShift,
                                                              out circumferentialShift);
            contextGroup.ComputationZoneInternal.Move(axialShift, 0, circumferentialShift, false);
        }

        /// <summary>
        /// The backing field is updated first, so reads of the observable see the new strategy.
        /// Both FixedStep strategies give zones the same step mode; they differ only in whether the
        /// change handlers reprogram. Any unlisted value throws NotSupportedException.
        /// </summary>
        private void SetComputationZoneUpdateStrategy(ComputationZoneUpdateStrategy strategy)
        {
            _computationZoneUpdateStrategyValue = strategy;
            switch (strategy)
            {
                case Fmc.ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate:
                    foreach (TotalFocusingMethodContextGroup group in TfmGroups)
                    {
                        group.ComputationZoneInternal.UpdateStrategy = UpdateStrategy.FixedStep;
                    }

                    break;

                case Fmc.ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate:
                    foreach (TotalFocusingMethodContextGroup group in TfmGroups)
                    {
                        group.ComputationZoneInternal.UpdateStrategy = UpdateStrategy.FixedStep;
                    }

                    break;

                case Fmc.ComputationZoneUpdateStrategy.AutoStepAndNoProgrammingOnUpdate:
                    foreach (TotalFocusingMethodContextGroup group in TfmGroups)
                    {
                        group.ComputationZoneInternal.UpdateStrategy = UpdateStrategy.AutoStep;
                    }

                    break;

                default:
                    throw new NotSupportedException("Unsupported ComputationZoneUpdateStrategy");
            }
        }

        /// <summary>
        /// Zone changes reprogram only under FixedStepAndProgrammingOnUpdate. AutoStep and the
        /// frozen strategy leave programming to a later call.
        /// </summary>
        private void OnComputationZoneChanged(object sender, EventArgs args)
        {
            if (IsProgrammingOnComputationZoneUpdate())
            {
                FinalizeContextGroupsUpdate(true, true);
            }
        }

        /// <summary>
        /// Velocity changes follow the same rule as zone changes.
        /// </summary>
        private void OnVelocitiesChanged(object sender, EventArgs args)
        {
            if (IsProgrammingOnComputationZoneUpdate())
            {
                FinalizeContextGroupsUpdate(true, true);
            }
        }

        /// <summary>
        /// First requires at least one settings entry. Settings are merged before sparsity
        /// availability is recomputed, so the optimal sparsity reflects the new pulsers.
        /// </summary>
        private void OnGroupPulsersChanged(object sender, EventArgs e)
        {
            var settings = _settings.Values.First();
            UpdateMinimalSettingsFromContextGroups();
            settings.UpdateMatrixSparsityAvailability();
            settings.SetOptimalSparsity();
        }

        /// <summary>
        /// Returns early when there are no TFM groups. Otherwise it merges settings across groups
        /// that implement the TFM group interface and rebuilds each group's contexts.
        /// </summary>
        private void UpdateMinimalSettingsFromContextGroups()
        {
            var totalFocusingMethodContextGroups = TfmGroups.ToList();
            if (!totalFocusingMethodContextGroups.Any())
            {
                return;
            }

            FullMatrixCaptureSettingsCombiner.BuildSingleCompatibleFmc(Settings, _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>(), _deviceCapabilities);
            foreach (var group in totalFocusingMethodContextGroups)
            {
                group.UpdateContexts();
            }
        }

        /// <summary>
        /// Receiver changes only merge settings and rebuild contexts; sparsity is not recomputed.
        /// </summary>
        private void OnGroupReceiversChanged(object sender, EventArgs e)
        {
            UpdateMinimalSettingsFromContextGroups();
        }

        /// <summary>
        /// Builds one voltage entry per settings entry, each from the same pulser voltage source,
        /// and rejects differing voltages. The first voltage is written only when at least one
        /// settings entry exists. Each settings' probe assembly must belong to a connector.
        /// </summary>
        private void SetPulserVoltage()
        {
            var connectorIdentifiersVoltages = new List<Tuple<ConnectorIdentifier, double>>();

            foreach (IFullMatrixCaptureSettings fmcSettings in Settings.Values)
            {
                IPhasedArrayConnector connector;
                TryGetParentConnector(fmcSettings.ProbeAssemblyIdentifier, out connector);
                connectorIdentifiersVoltages.Add(new Tuple<ConnectorIdentifier, double>(connector.Identifier, _pulserVoltage.Value));
            }

            if (connectorIdentifiersVoltages.Any(tuple => !tuple.Item2.AreApproximatelyEqual(connectorIdentifiersVoltages[0].Item2)))
            {
                throw new NotSupportedException("All connectors must have the same voltage in FMC technology.");
            }

            if (connectorIdentifiersVoltages.Count != 0)
            {
                _groupConfigParam.DataProgramming.Configuration.TotalFocusingMethod.SetPulserVoltageForFullMatrixCapture(connectorIdentifiersVoltages[0].Item2);
            }
        }

        /// <summary>
        /// Linear search over every connector and its probe assemblies. It returns the first match,
        /// or false with both outputs null.
        /// </summary>
        private bool TryGetConnector(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly probeAssembly, out IPhasedArrayConnector connector)
        {
            foreach (IPhasedArrayConnector substemConnector in Connectors.Values)
            {
                foreach (IPhasedArrayProbeAssembly connectorSlot in substemConnector.PhasedArrayProbeAssemblies)
                {
                    if (connectorSlot.Identifier == identifier)
                    {
                        probeAssembly = connectorSlot;
                        connector = substemConnector;
                        return true;
                    }
                }
            }

            probeAssembly = null;
            connector = null;
            return false;
        }

        /// <summary>
        /// Each skew filter uses approximate equality, so values such as 89.9999999 may still
        /// match.
        /// </summary>
        private static List<double> Create270Or90Skews(IEnumerable<double> availableSkews)
        {
            return availableSkews.Where(skew => skew.AreApproximatelyEqual(90) || skew.AreApproximatelyEqual(270)).ToList();
        }

        private static List<double> CreateZeroOr180Skews(IEnumerable<double> availableSkews)
        {
            return availableSkews.Where(skew => skew.AreApproximatelyEqual(0) || skew.AreApproximatelyEqual(180)).ToList();
        }

        private static List<double> CreateAllMultipleOf90Skews(IEnumerable<double> availableSkews)
        {
            return availableSkews.Where(skew => skew.AreApproximatelyEqual(0) || skew.AreApproximatelyEqual(180) || skew.AreApproximatelyEqual(90) || skew.AreApproximatelyEqual(270)).ToList();
        }

        /// <summary>
        /// Gets the parent connector associated with a probe assembly
        /// </summary>
        /// <param name="identifier">The probe assembly identifier</param>
        /// <param name="connector">The connector</param>
        private void TryGetParentConnector(ProbeAssemblyIdentifier identifier, out IPhasedArrayConnector connector)
        {
            foreach (IPhasedArrayConnector substemConnector in Connectors.Values)
            {
                if (substemConnector.GetPhasedArrayProbeAssembly(identifier) != null)
                {
                    connector = substemConnector;
                    return;
                }
            }

            connector = null;
        }

        private void ValidateConnector(IPhasedArrayConnector connector)
        {
            // Membership is checked against the values of Connectors.
            if (Connectors.Values.ToArray().Contains(connector))
            {
                return;
            }

            throw new ArgumentException("Connector not found in available connectors.");
        }

        private void AdjustZoneLimits(TotalFocusingMethodContextGroup group)
        {
            group.ComputationZoneInternal.AdjustZoneLimits(_specimen);
        }

        /// <summary>
        /// Groups that are not TFM groups are ignored. A TFM group is reported with its ID and the
        /// coefficient status message.
        /// </summary>
        private static void HandleInvalidDelays(IContextGroup group, ICollection<GroupInformation> groupInformation)
        {
            if (!(group is TotalFocusingMethodContextGroup tfmContextGroup))
            {
                return;
            }
            if (!tfmContextGroup.PairCoefficients.AreCoefficientsValid())
            {
                groupInformation.Add(new GroupInformation(tfmContextGroup.ID, tfmContextGroup.PairCoefficients.Status.ErrorMessage));
            }
        }

        private bool HaveNullCalculator()
        {
            // Exact type comparison: a type derived from NullTfmCalculator would not count as null
            // here.
            return _calculator.GetType() == typeof(NullTfmCalculator);
        }

        private void NotifyInvalidTfmDelays(IEnumerable<GroupInformation> groupInformation)
        {
            // Nothing is raised when no handler is attached.
            InvalidTfmDelays?.Invoke(groupInformation);
        }

        private void ProgramGain()
        {
            // For each internal TFM group, gain is programmed before TCG.
            foreach (IInternalTotalFocusingMethodContextGroup contextGroup in _contextGroupList.FilterByType<IInternalTotalFocusingMethodContextGroup>())
            {
                contextGroup.ProgramGain();
                contextGroup.ProgramTcg();
            }
        }

        private void SetFilter(FullMatrixCaptureSettings fmcSettings)
        {
            IDataLayerTotalFocusingMethodConfiguration tfmConfig = _groupConfigParam.DataProgramming.Configuration.TotalFocusingMethod;
            // The device filter ID comes from the settings and is written to the TFM
            // configuration.
            ushort filterId = fmcSettings.GetDeviceFilterId();
            tfmConfig.SetFilterId(filterId);
        }

        /// <summary>
        /// The single creation point for the protected constructor. When diagnostic statistics are
        /// enabled it returns the timed derived type built with the same arguments; otherwise it
        /// returns the plain technology.
        /// </summary>
        internal static class Factory
        {
            public static FullMatrixCaptureTechnology Create(ConfigurationParameter groupConfigParam,
                                                             IInternalDataFileArea dataArea,
                                                             IDataPipelineScopeFactory dataPipelineScopeableFactory,
                                                             Specimen.Specimen specimen,
                                                             DeviceCapabilities deviceCapabilities,
                                                             IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> connectors,
                                                             ISetupChangedEventRaiser setupChangedEventRaiser,
                                                             INotificationLock notificationLock,
                                                             ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
                                                             ITfmCalculatorFactory calculatorFactory,
                                                             BusinessToDataComponentContextIdentifierConverter contextIdConverter,
                                                             State currentState,
                                                             ApplicationSequencesHelper acquisitionSequencesHelper,
                                                             IPulserVoltage pulserVoltage)
            {
                if (Diagnostic.Statistics.IsEnabled)
                {
                    return new Diagnostic.TimedFullMatrixCaptureTechnology(groupConfigParam,
                                                                           dataArea,
                                                                           dataPipelineScopeableFactory,
                                                                           specimen,
                                                                           deviceCapabilities,
                                                                           connectors,
                                                                           setupChangedEventRaiser,
                                                                           notificationLock,
                                                                           probeAssemblyIdentifierGenerator,
                                                                           calculatorFactory,
                                                                           contextIdConverter,
                                                                           currentState,
                                                                           acquisitionSequencesHelper,
                                                                           pulserVoltage);
                }

                return new FullMatrixCaptureTechnology(groupConfigParam,
                                                       dataArea,
                                                       dataPipelineScopeableFactory,
                                                       specimen,
                                                       deviceCapabilities,
                                                       connectors,
                                                       setupChangedEventRaiser,
                                                       notificationLock,
                                                       probeAssemblyIdentifierGenerator,
                                                       calculatorFactory,
                                                       contextIdConverter,
                                                       currentState,
                                                       acquisitionSequencesHelper,
                                                       pulserVoltage);
            }
        }
    }
}
