/*
 * Sets up a phased-array or conventional ultrasound context group and answers questions about its
 * multi-UT scan offsets, custom laws, gates and pulser voltage. The constructor stores the
 * injected services and registers the group in the shared data programming. It then builds, in
 * dependency order, the gain, calibration state, velocity, beam generation parameters, beam
 * collections, gates, positioning providers, data area and sizing. IsMultiUtAvailable feeds
 * IsMultiUt, which in turn drives CanEditBeamPositioningScanOffset, GetScanOffsetPrecision and
 * GetBeamScanOffsets. ReconfigureCustomLaws switches the group to custom laws and uses
 * GateStartBefore, GateWidthBefore and ReconfigureGateStartAndWidth to carry each gate window
 * across the rebuild.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.Programming.StateConstraints;
#endregion

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup, IPhasedArrayConventionalContextGroup, IContextGroup,
        IUltrasoundSettings, IFormationPositionsProvider, IDgsUpdater, IObservablePipelineConfiguration, IContextGroupSetter, IEditableConventionalUpdater, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PhasedArrayConventionalContextGroup"/> class.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="connectorTechnology">The connector technology.</param>
        /// <param name="rootConnectorIdentifier">A connector identifier.</param>
        /// <param name="probeAssemblyIdentifier">Identifies the taken probe assembly.</param>
        /// <param name="groupTechnology"> Identifies the associated group technology used by this context group.</param>
        /// <param name="configParams">The configuration parameters.</param>
        /// <param name="dataArea">Global data area.</param>
        /// <param name="dataPipelineScopeableFactory">The data Pipeline Scopable Factory.</param>
        /// <param name="specimen">The specimen of the group.</param>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="beamPositioningFactory">The beam positioning factory.</param>
        /// <param name="backupAndCompareGenerator">The backup and compare generator.</param>
        /// <param name="setupChangedEventRaiser">The setup changed event raiser</param>
        /// <param name="canHaveAScanSynchro">Predicate indicating whether the group may have ASCAN synchro</param>
        /// <param name="connectorCapabilityId">The connector capability identifier.</param>
        /// <param name="groupBeamGenerationParametersFactory">The group initial beam generation parameters factory.</param>
        /// <param name="contextQuantityAllocator">The context quantity allocator.</param>
        /// <param name="beamGenerator">The beam generator.</param>
        /// <param name="currentState">State of the current.</param>
        /// <param name="inspectionTypeAccessor">The inspection type accessor.</param>
        /// <param name="onVelocityChanged">Callback event handled when the velocity change.</param>
        /// <param name="setupHasMoreThanOneGroup">Check if the setup has more than one group.</param>
        /// <param name="canAddNGroupOfType">The canAddNGroupOfType method.</param>
        /// <param name="canChangeFormationType">Check it the formation type can change.</param>
        /// <param name="canPitchCatch">Check if the ultrasound settings allow pitch catch mode.</param>
        internal PhasedArrayConventionalContextGroup(GroupIdentifier groupId, Technology connectorTechnology, ConnectorIdentifier rootConnectorIdentifier,
            ProbeAssemblyIdentifier probeAssemblyIdentifier, Technology groupTechnology, ConfigurationParameter configParams, IDataAreaIndexResolutionSetter dataArea,
            IDataPipelineScopeFactory dataPipelineScopeableFactory, Specimen.Specimen specimen, DeviceCapabilities deviceCapabilities, IBeamPositioningFactory beamPositioningFactory,
            BackupAndCompareGenerator backupAndCompareGenerator, ISetupChangedEventRaiser setupChangedEventRaiser, Func<IPhasedArrayConventionalContextGroup, bool> canHaveAScanSynchro, uint connectorCapabilityId,
            ContextGroupBeamGenerationParametersFactory groupBeamGenerationParametersFactory, INotificationLock notificationLock, IRessourceAllocator contextQuantityAllocator,
            IBeamGenerator beamGenerator, State currentState, ISscanFactorsChangedNotifier sscanFactorsChangedNotifier, ICalibrationService calibrationService, IPulserVoltage pulserVoltage,
            Func<Minoza.Model.Inspection.InspectionType> inspectionTypeAccessor, Action<PhasedArrayConventionalContextGroup> onVelocityChanged, Func<bool> setupHasMoreThanOneGroup,
            Func<int, FormationType, bool> canAddNGroupOfType = null, Func<FormationType, FormationType, bool> canChangeFormationType = null,
            bool canPitchCatch = true, CalibrationState calibrationState = null, TransceiverMode transceiverMode = Minoza.Model.UltrasoundTechnology.TransceiverMode.PulseEcho)
        {
            _globalDataArea = dataArea;
            _currentState = currentState;
            GroupIdentifier = groupId;

            GroupTechnology = groupTechnology;
            ConnectorTechnology = connectorTechnology;
            RootConnectorIdentifier = rootConnectorIdentifier;
            ProbeAssemblyIdentifier = probeAssemblyIdentifier;
            _beamGenerator = beamGenerator;
            _isApplyingSetup = false;
            _configParams = configParams;
            _sscanFactorsChangedNotifier = sscanFactorsChangedNotifier;

            _calibrationService = calibrationService;
            _pulserVoltage = pulserVoltage;
            _inspectionTypeAccessor = inspectionTypeAccessor;
            _onVelocityChanged = onVelocityChanged;
            _calibrationState = calibrationState;
            _parentNotificationLock = notificationLock;

            // The connector capability id and the connector and group types are recorded against
            // groupId in the shared data programming before any collaborator that receives
            // _configParams is built below.
            _configParams.DataProgramming.Capabilities.SetConnectorCapabilityId(groupId, connectorCapabilityId);
            _configParams.DataProgramming.SetConnectorAndGroupTypes(groupId, connectorTechnology, groupTechnology);
            _canChangeFormationType = canChangeFormationType;
            _setupHasMoreThanOneGroup = setupHasMoreThanOneGroup;
            // The notificationLock parameter is rebound to a new lock that wraps the caller's
            // lock. Everything built after this line uses the group's own lock, while
            // _parentNotificationLock keeps the outer one.
            notificationLock = NotificationLock = new NotificationLock(notificationLock);
            _contextQuantityAllocator = contextQuantityAllocator;

            _setupChangedEventRaiser = setupChangedEventRaiser;
            DeviceCapabilities = deviceCapabilities;

            _groupGain = new GroupGain(_configParams, groupId, notificationLock, currentState, this);
            // A calibration state passed in by the caller is reused as is. Otherwise a new one is
            // built with this group's clear callbacks, and its last argument is true only for a
            // conventional group. _calibrationState still holds the raw parameter, which may be
            // null.
            CalibrationStateInternal = calibrationState ?? new CalibrationState(_configParams, ClearVelocityCalibration, ClearSensitivityCalibration, ClearWedgeDelayCalibration,
                ClearTimeCorrectedGainCalibration, ClearDistanceAttenuationCorrectionCalibration, ClearDistanceGainSizingCalibration, GroupGain, groupTechnology == Technology.ConventionalUltrasound);
            // DGS starts with a flat-bottom-hole reflector and all three numeric settings at zero.
            _dgsInfo = new DGSGroupInfo(DistanceGainSizingReflectorType.FBH, 0, 0, 0);

            #region VelocityAndWaveType
            _specimen = specimen;
            // The group velocity starts as longitudinal for the specimen part's material class.
            // GetMinimumVelocity and OnVelocityChanged are handed in as callbacks, so the velocity
            // object calls back into this group.
            _velocity = new Velocity(_specimen.GetPart().MaterialClass, GetMinimumVelocity, OnVelocityChanged, Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal, CalibrationStateInternal, notificationLock);
            // The wave type, total velocity and source material velocity are all registered under
            // the GroupVelocities constraint, so the state constraints can make them read-only
            // together.
            StateConstraintUtility.SetReadOnlyFor(StateConstraints, _velocity.WaveType, ConstraintField.GroupVelocities);
            StateConstraintUtility.SetReadOnlyFor(StateConstraints, _velocity.TotalVelocity, ConstraintField.GroupVelocities);
            StateConstraintUtility.SetReadOnlyFor(StateConstraints, _velocity.SourceMaterialVelocity, ConstraintField.GroupVelocities);
            #endregion

            // The given factory is wrapped together with the specimen. SetContextGroup gives the
            // wrapper a back reference to this group before any Create call below.
            _groupBeamParametersFactory = new ContextGroupBeamGenerationParametersFactory(groupBeamGenerationParametersFactory, specimen);
            _groupBeamParametersFactory.SetContextGroup(this);
            _waveType = Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal;
            // This call reads both _groupBeamParametersFactory and _waveType, so it has to follow
            // the two assignments above. The specimen is passed twice, once as the specimen and
            // once as its ray tracer.
            _beamSpreadUpdater = CreateBeamSpreadUpdater(specimen, specimen);

            // A phased-array group takes the first formation the setup still allows, and a null
            // canAddNGroupOfType allows every formation. LinearAtZero is chosen only for a DLC
            // probe pulser; otherwise the order is Sectorial, LateralSectorial, Linear. For
            // example, with a non-DLC probe and only Linear allowed, the first three checks fail
            // and Linear is built.
            if (groupTechnology == Technology.PhasedArrayUltrasound)
            {
                if ((canAddNGroupOfType == null || canAddNGroupOfType.Invoke(1, FormationType.LinearAtZero))
                    && _groupBeamParametersFactory.Mechanical.GetPhasedArrayProbeAssembly(probeAssemblyIdentifier).ConfiguredProbePulser.Value.IsProbeDlc)
                {
                    _beamGenerationParameters = _groupBeamParametersFactory.CreateLinearBeamGenerationParameters(FormationType.LinearAtZero);
                }
                else if (canAddNGroupOfType == null || canAddNGroupOfType.Invoke(1, FormationType.Sectorial))
                {
                    _beamGenerationParameters = _groupBeamParametersFactory.CreateSectorialBeamGenerationParameters();
                }
                else if (canAddNGroupOfType.Invoke(1, FormationType.LateralSectorial))
                {
                    _beamGenerationParameters = _groupBeamParametersFactory.CreateLateralSectorialBeamGenerationParameters();
                }
                else if (canAddNGroupOfType.Invoke(1, FormationType.Linear))
                {
                    _beamGenerationParameters = _groupBeamParametersFactory.CreateLinearBeamGenerationParameters(FormationType.Linear);
                }
            }
            else if (groupTechnology == Technology.ConventionalUltrasound)
            {
                _beamGenerationParameters = _groupBeamParametersFactory.CreateConventionalBeamGenerationParameters();
            }

            // The parameters stay unassigned when no formation is allowed or the technology is
            // neither phased array nor conventional, so specimen and velocity are attached only
            // when something was built.
            if (_beamGenerationParameters != null)
            {
                _beamGenerationParameters.Specimen = _specimen;
                _beamGenerationParameters.Velocity = _velocity;
            }
            // Each scope produced by this factory pairs the pipeline configuration changing and
            // changed notifications of this group.
            _pipelineConfigScopeGenerator = new ScopableDelegateFactory(() => new ScopeWrapper(NotifyPipelineConfigurationChanging,
                NotifyPipelineConfigurationChanged));
            _backupAndCompareGenerator = backupAndCompareGenerator;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            // The reference amplitude is a percentage bounded to 1 through 100 at a 0.1 step. It
            // is registered under its own state constraint on the next line.
            _referenceAmplitude = new BoundedValueBuilder<double>()
            {
                NotificationLock = notificationLock
            }.SetUnitType(UnitType.Percent).SetFullBoundary(1, 100.0).SetFixedResolution(0.1).SetValue(DefaultReferenceAmplitude).BuildResult();
            StateConstraintUtility.SetReadOnlyFor(StateConstraints, _referenceAmplitude, ConstraintField.GroupReferenceAmplitude);
            // The velocities dictionary starts with a single entry that maps the current wave type
            // (longitudinal) to the group velocity.
            _velocities = new ObservableDictionary<WaveType, IVelocity>(notificationLock) { { _waveType, _velocity } };
            // This list has no notification lock and starts with both Longitudinal and Shear.
            // UpdateAvailableWaveTypes, called below, may narrow it.
            _availableWaveTypes = new LocalObservableList<WaveType>((INotificationLock)null) { Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal, Minoza.Model.UltrasoundTechnology.WaveType.Shear };
            // The wrapper reads _waveType and writes through SetWaveType, which ties wave type
            // changes to the calibration state.
            _waveTypeCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper(CalibrationStateInternal, () => _waveType, SetWaveType, notificationLock);
            _lawSetSupportsShear = true;
            // The choice offers the items of the local list and asks IsWaveTypeReadOnly for its
            // read-only state. ReconfigureCustomLaws calls NotifyReadOnlyPropertyChanged on it so
            // that the state is read again.
            _waveTypeChoice = new ChoiceValueBuilder<WaveType>()
            {
                NotificationLock = notificationLock
            }.SetAvailableItemsLocal(_availableWaveTypes).SetValue(_waveTypeCalibrationStateWrapper).
                SetReadOnly(IsWaveTypeReadOnly).BuildResult(nameof(WaveType));

            UpdateAvailableWaveTypes();
            _configParams.DataProgramming.SetGroupConnectorRelation(groupId, probeAssemblyIdentifier);
            // Each new group starts with one context and three gates, and gates are not kept per
            // context. The three gates match the fixed three-slot arrays used by GateStartBefore
            // and GateWidthBefore.
            _configParams.DataProgramming.Configuration.SetContextQuantity(groupId, 1);
            _configParams.DataProgramming.Configuration.SetGateQuantity(groupId, 3);
            _configParams.DataProgramming.SetGateIsByContext(false);

            _canHaveAScanSynchro = canHaveAScanSynchro;

            // The boolean result is not checked. The out value is handed on to the beam
            // collections, the positioning factory, the angle-corrected provider and the group
            // data area.
            groupBeamGenerationParametersFactory.Mechanical.TryGetProbePositioning(probeAssemblyIdentifier, false, out IProbePositioning groupControlParameters);

            // The A-scan synchronization source is passed as a lambda, so its value is read only
            // when the beam collections ask for it, not at construction.
            _beamsCollections = new BeamsCollections(_configParams, groupId, deviceCapabilities, notificationLock, _pipelineConfigScopeGenerator,
                _velocity, specimen, () => _aScanSynchronizationSource.Value, beamPositioningFactory, backupAndCompareGenerator,
                dataPipelineScopeableFactory, setupChangedEventRaiser, CalibrationStateInternal, ReferenceAmplitude, this, _currentState, groupControlParameters)
            {
                BeamSpreadUpdater = _beamSpreadUpdater
            };
            // The steps run in a set order: the beam spread calculator is refreshed, transceiver
            // modes are set up, and the group is registered with the positioning factory. Only
            // then is the context quantity validated to one and that context and its gates
            // created.
            UpdateBeamSpreadUpdaterCalculator();
            InitializeTransceiverModes(canPitchCatch, transceiverMode);
            _beamsCollections.BeamPositioningFactory.AddGroup(this, groupControlParameters);
            ValidateAndAdjustContextQuantity(1);
            _beamsCollections.InitializeOneContext();
            _beamsCollections.InitializeGates();
            // The first rectification list assumes the Standard technique with no sizing.
            // OnSizingTypeChanged later swaps the contents once a sizing type is chosen.
            _availableRectificationTypes = new LocalObservableList<RectificationType>(GetAvailableRectificationTypes(Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Standard, SizingType.None));

            InitializeUltrasoundSettings();

            UpdatePipelineConfiguration();

            // The angle-corrected provider reads the total velocity lazily on each use, so later
            // velocity edits reach it without rebuilding it.
            _angleCorrectedBeamFormationPositioningProvider = new AngleCorrectedBeamFormationPositioningProvider(_beamsCollections, groupControlParameters,
                () => Velocity.TotalVelocity.Value);
            SoundPathBeamFormationPositioningProvider = new SoundPathBeamFormationPositioningProvider(_beamsCollections);

            // The group data area takes its scan and index offsets from the probe positioning and
            // asks GetFirstBeamToZeroIndexOffset for the first beam's offset.
            _groupDataArea = new GroupDataArea(dataArea, groupControlParameters.ScanOffset, groupControlParameters.IndexOffset, GetFirstBeamToZeroIndexOffset);
            _inspectionTechnique = CreateInspectionTechnique(groupTechnology);

            // The total laws aperture is a read-only millimeter value that starts at 0. It is set
            // only by the ConfigureLinearAtZeroGroup overloads.
            _totalLawsAperture = new BoundedValueBuilder<double>()
            {
                NotificationLock = notificationLock
            }.SetValue(0).SetReadOnly(true).SetUnitType(UnitType.Millimeter).BuildResult("TotalLawsAperture");
            SubscribeToInputChanges();

            InitializeDefaultInterpolation();
            UpdateRectificationTypes();
            // The TCG capabilities are chosen by the connector technology, not the group
            // technology, and only the first entry of the chosen list is used.
            ITimeCorrectedGainCapabilities tcgCapabilities = (connectorTechnology != Technology.ConventionalUltrasound) ?
                 DeviceCapabilities.PhasedArrayCapabilities.TimeCorrectedGainCapabilities[0] :
                 DeviceCapabilities.ConventionalCapabilities.TimeCorrectedGainCapabilities[0];
            // Sizing dereferences the current rectification and beam formation values, so both
            // must already be assigned when this line runs. It also takes the contexts created by
            // the beam collections above.
            _sizing = new Sizing(groupTechnology, _beamsCollections.Contexts.Values, CalibrationStateInternal, _rectificationType.Value, OnSizingTypeChanged, ReferenceAmplitude, tcgCapabilities, _beamFormationType.Value);

            _globalDataArea.ScanResolution.ValueChanged += OnScanResolutionChanged;

            // The merged B-scan window reads the formation type and inspection type through
            // callbacks, so it always sees their current values.
            _mergedBScanWindow = new MergedBScanWindow(_beamsCollections.Contexts, () => _beamFormationType.Value, inspectionTypeAccessor);
        }

        #endregion Constructor

        /// <summary>
        /// Part of interface IContextGroup
        /// </summary>
        public void UpdateContextPositionsRasterAtIndex(double indexPosition)
        {

        }
        /// <summary>
        /// Determines whether this context group can edit beam positioning scan offset.
        /// </summary>
        public bool CanEditBeamPositioningScanOffset()
        {
            // Beam scan offsets can be edited only in a multi-UT setup and only outside the
            // Acquisition state.
            return IsMultiUt() && _currentState != State.Acquisition;
        }

        /// <summary>
        /// Standard and PitchCatch are always offered, and TOFD only for a conventional group.
        /// Building the choice also resets the stored technique to Standard, and
        /// SetInspectionTechnique handles later changes.
        /// </summary>
        private ChoiceValue<InspectionTechnique> CreateInspectionTechnique(Technology groupType)
        {
            List<InspectionTechnique> items = new List<InspectionTechnique>
            {
                Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Standard,
                Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.PitchCatch
            };
            if (groupType == Technology.ConventionalUltrasound)
            {
                items.Add(Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd);
            }
            _inspectionTechniqueValue = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Standard;
            return new ChoiceValueBuilder<InspectionTechnique>("CreateInspectionTechnique")
            {
                NotificationLock = NotificationLock
            }.SetAvailableItemsLocal(items).SetValue(() => _inspectionTechniqueValue, SetInspectionTechnique).BuildResult(nameof(InspectionTechnique));
        }

        /// <summary>
        /// The updater gets the specimen and the current wave type. It gets a probe assembly only
        /// when the mechanical setup returns a conventional one for this group's identifier;
        /// otherwise it is returned without one.
        /// </summary>
        private BeamSpreadUpdater CreateBeamSpreadUpdater(ISpecimen specimen, ISpecimenRaytracer specimenRayTracer)
        {
            BeamSpreadUpdater updater = _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory.CreateBeamSpreadUpdater();
            updater.SetSpecimen(specimen, specimenRayTracer);
            updater.SetWaveType(_waveType);

            IConventionalProbeAssembly probeAssembly = _groupBeamParametersFactory.Mechanical.GetConventionalProbeAssembly(ProbeAssemblyIdentifier);
            if (probeAssembly != null)
            {
                updater.SetProbeAssembly(probeAssembly.ProbeAssemblyParameters, probeAssembly.ProbePositioningPulser);
            }

            return updater;
        }

        public IProbePositioning GetProbePositioning()
        {
            // The boolean result is ignored, and the caller gets whatever the out parameter holds.
            _groupBeamParametersFactory.Mechanical.TryGetProbePositioning(ProbeAssemblyIdentifier, false, out IProbePositioning probePositioning);
            return probePositioning;
        }

        /// <summary>
        /// Multi-UT needs both the laws condition in IsMultiUtAvailable and a OneLineScan
        /// inspection type.
        /// </summary>
        public bool IsMultiUt()
        {
            bool isMultiUtAvailable = IsMultiUtAvailable();
            bool isPulseEcho = _inspectionTypeAccessor() == Minoza.Model.Inspection.InspectionType.OneLineScan;

            return isMultiUtAvailable && isPulseEcho;
        }

        /// <summary>
        /// Returns true only when the formation is LinearAtZero (or Custom built from applied
        /// LinearAtZero laws), the setup has a single group, and the applied laws use exactly one
        /// element per law. For example, LinearAtZero with one group and ElementsPerLaw 1 gives
        /// true, while ElementsPerLaw 2 gives false.
        /// </summary>
        public bool IsMultiUtAvailable()
        {
            // This guard covers the case where the beam formation choice has not been created yet.
            if (_beamFormationType == null)
            {
                return false;
            }

            LawsConfiguration laws = _configParams.DataProgramming.Configuration.GetAppliedLawsConfiguration(GroupIdentifier);
            if (laws == null)
            {
                return false;
            }

            FormationType formationType = _beamFormationType.Value;
            if ((formationType == FormationType.LinearAtZero)
                || (formationType == FormationType.Custom && laws.FormationType == FormationType.LinearAtZero))
            {
                if (!_setupHasMoreThanOneGroup())
                {
                    return laws.ElementsPerLaw == 1;
                }
            }

            return false;
        }

        /// <summary>
        /// Outside multi-UT a fixed precision of 1e-6 is returned. Otherwise the precision is the
        /// global scan resolution converted to millimeters, so a resolution of 0.5 mm gives 0.5.
        /// </summary>
        public double GetScanOffsetPrecision()
        {
            if (!IsMultiUt())
            {
                return 1e-6;
            }

            return UnitUtils.Convert(_globalDataArea.ScanResolution.Value, _globalDataArea.ScanResolution.Unit, UnitType.Millimeter);
        }

        /// <summary>
        /// Returns one discrete scan axis index per context. It returns null when offsets cannot be
        /// edited, or when every context's offset maps to index 0.
        /// </summary>
        public IReadOnlyList<int> GetBeamScanOffsets()
        {
            if (!CanEditBeamPositioningScanOffset())
            {
                return null;
            }

            IReadOnlyDiscreteAxis globalScanAxis = _globalDataArea.ScanAxis;
            var scanOffsets = new List<int>(Contexts.Count);
            // Each beam's secondary offset is multiplied by the factor that converts millimeters
            // to the scan start unit, and the scan axis then maps the result to an integer index.
            double lengthToMillimeterConversionFactor = UnitUtils.GetConversionFactor(UnitType.Millimeter, _globalDataArea.ScanStart.Unit);
            foreach (IContext context in Contexts)
            {
                int beamScanOffset = globalScanAxis.ToInt(context.BeamPositioning.BeamSecondaryOffset * lengthToMillimeterConversionFactor);
                scanOffsets.Add(beamScanOffset);
            }

            if (scanOffsets.All(x => x == 0))
            {
                return null;
            }

            return scanOffsets;
        }

        private void OnSizingTypeChanged()
        {
            // The available rectification list is refilled in place for the current inspection
            // technique and the new sizing type.
            _availableRectificationTypes.Swap(GetAvailableRectificationTypes(_inspectionTechnique.Value, _sizing.SizingType.Value));
        }

        /// <summary>
        /// The pulser voltage is set to the highest voltage the device reports for the connector's
        /// technology. LINQ's Max throws when that list is empty.
        /// </summary>
        private void MaximizeVoltage()
        {
            double voltage = SelectMaximumVoltage();
            _pulserVoltage.Value = voltage;
        }

        private double SelectMaximumVoltage()
        {
            if (ConnectorTechnology == Technology.PhasedArrayUltrasound)
            {
                return DeviceCapabilities.PhasedArrayCapabilities.PulserVoltages.GetVoltages().ToList().Max();
            }
            return DeviceCapabilities.ConventionalCapabilities.PulserVoltages.GetVoltages().Max();
        }

        /// <summary>
        /// Captures each gate's start in a three-slot array indexed by gate key: the depth start
        /// for TrueDepth gates and the time start for the rest. A gate key of 3 or more would fall
        /// outside the array.
        /// </summary>
        private double[] GateStartBefore()
        {
            var gateStartBefore = new double[3];

            foreach (KeyValuePair<uint, IGate> gatePair in Gates)
            {
                if (gatePair.Value.ConfigurationType.Value == GateConfigurationType.TrueDepth)
                {
                    gateStartBefore[gatePair.Key] = gatePair.Value.CscanWindow.StartInDepth.Value;
                }
                else
                {
                    gateStartBefore[gatePair.Key] = gatePair.Value.CscanWindow.StartInTime.Value;
                }
            }
            return gateStartBefore;
        }

        /// <summary>
        /// Captures each gate's width in the same way, as the depth range for TrueDepth gates and
        /// the time range otherwise, again indexed by gate key.
        /// </summary>
        private double[] GateWidthBefore()
        {
            var gateWidthBefore = new double[3];

            foreach (KeyValuePair<uint, IGate> gatePair in Gates)
            {
                if (gatePair.Value.ConfigurationType.Value == GateConfigurationType.TrueDepth)
                {
                    gateWidthBefore[gatePair.Key] = gatePair.Value.CscanWindow.RangeInDepth.Value;
                }
                else
                {
                    gateWidthBefore[gatePair.Key] = gatePair.Value.CscanWindow.RangeInTime.Value;
                }
            }
            return gateWidthBefore;
        }

        /// <summary>
        /// Writes back the captured values, each gate in the same domain it was captured in. Time
        /// values are cast to long, so a fractional start such as 12.7 becomes 12.
        /// </summary>
        private void ReconfigureGateStartAndWidth(double[] gateStartBefore, double[] gateWidthBefore)
        {
            foreach (KeyValuePair<uint, IGate> gatePair in Gates)
            {
                if (gatePair.Value.ConfigurationType.Value == GateConfigurationType.TrueDepth)
                {
                    gatePair.Value.CscanWindow.SetInDepth(gateStartBefore[gatePair.Key], gateWidthBefore[gatePair.Key]);
                }
                else
                {
                    gatePair.Value.CscanWindow.SetInTime((long)gateStartBefore[gatePair.Key], (long)gateWidthBefore[gatePair.Key]);
                }
            }
        }

        /// <summary>
        /// Reconfigures the custom laws.
        /// </summary>
        public void ReconfigureCustomLaws(uint elementOffset)
        {
            using (var scope = _dataPipelineScopeableFactory.GetScopeFromAccessor(_dataPipelineScopeableFactory.IsClearable, false))
            {
                CustomBeamGenerationParameters custom = _groupBeamParametersFactory.CreateCustomBeamGenerationParameters();
                BeamGenerationParameters = custom;
                // For custom laws, the ray tracer ignores rebounds from the pipe's outer surface.
                _beamsCollections.RayTracingAccessor.IgnoreReboundFromPipeOuterSurface = true;
                double[] gateStartBefore = GateStartBefore();
                double[] gateWidthBefore = GateWidthBefore();
                _beamsCollections.ReconfigureCustomLaws(elementOffset);
                LawFormationConfigurationChanged?.Invoke(this, EventArgs.Empty);
                IsGeneratorAvailable.SetValue(true);
                ContextQuantityChanged?.Invoke(this, EventArgs.Empty);
                if (!_isApplyingSetup)
                {
                    ReconfigureGateStartAndWidth(gateStartBefore, gateWidthBefore);
                }
            }            
            _aScanSynchronizationManager?.UpdateAvailableSynchronizationSources();
            _waveTypeChoice.NotifyReadOnlyPropertyChanged();
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Set the amplitude factor compared to the factor of reference rayPaths.
        /// </summary>
        /// <param name="factor">Factor of reference rayPaths</param>
        public void SetReferenceAmplitudeFactor(double factor)
        {
            // The factor is only stored here, and nothing in this method applies it.
            _factor = factor;
        }

        /// <summary>
        /// Works out the total laws aperture in millimeters from the focal law calculator's per-law
        /// output.
        /// </summary>
        private void ConfigureLinearAtZeroGroup(IReadOnlyList<FocalLawCalculator.LawInformation> calculatorOutputInformations)
        {
            var specialization = new LinearAtZeroDegreeSpecialization(calculatorOutputInformations);
            specialization.SetDataArea(_globalDataArea);
            specialization.SetWaveType(_waveTypeChoice);
            _totalLawsAperture.SetValue(specialization.GetLawsApertureInMillimeter());
        }

        /// <summary>
        /// Does the same aperture calculation from an applied laws configuration instead of
        /// calculator output.
        /// </summary>
        private void ConfigureLinearAtZeroGroup(LawsConfiguration laws)
        {
            var specialization = new LinearAtZeroDegreeSpecialization(laws);
            specialization.SetDataArea(_globalDataArea);
            specialization.SetWaveType(_waveTypeChoice);
            _totalLawsAperture.SetValue(specialization.GetLawsApertureInMillimeter());
        }

        /// <summary>
        /// A conventional group accepts only Conventional formation and throws on anything else.
        /// Phased-array groups are not checked here.
        /// </summary>
        private void ValidateBeamGenerationParametersType(ICommonBeamGenerationParameters beamGenerationParameters)
        {
            if (GroupTechnology == Technology.ConventionalUltrasound &&
                beamGenerationParameters.BeamFormationType != FormationType.Conventional)
            {
                throw new InvalidOperationException("Cannot configure non-conventional beam formation on a conventional group.");
            }
        }
    }
}
