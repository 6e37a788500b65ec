/*
 * Builds PhasedArrayConventionalContextGroup instances by combining a set of shared dependencies,
 * captured once, with per-group arguments supplied on each call. The specimen and the state can be
 * replaced later through SetSpecimen and OnStateChanged, and only groups built after that receive
 * the new values; these methods do nothing to groups already created. Every group gets its own
 * context-quantity resource allocator from the shared pool. Default values are applied only after
 * the group is fully constructed.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.BusinessCore
{
    internal class ContextGroupFactory
    {
        private readonly DeviceCapabilities _deviceCapabilities;
        /// <summary>
        /// Group type and connector technology share the Technology type and go to different group
        /// constructor parameters, so mixing them up compiles silently.
        /// </summary>
        private readonly Technology _groupType;
        private readonly Technology _connectorTechnology;
        private readonly ConfigurationParameter _configParams;
        private readonly IDataAreaIndexResolutionSetter _dataArea;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// The factories, pool, beam generator and raiser are the same instances for every group
        /// this factory creates.
        /// </summary>
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private readonly ContextGroupBeamGenerationParametersFactory _groupBeamGenerationParametersFactory;
        private readonly IDeviceRessourcePool _ressourcePool;
        private readonly IBeamGenerator _beamGenerator;
        /// <summary>
        /// Not readonly because SetSpecimen replaces it; it is read again on each
        /// CreateWithDefaultValues call.
        /// </summary>
        private Specimen.Specimen _specimenValue;
        /// <summary>
        /// Replaced by OnStateChanged and passed to every group created afterward.
        /// </summary>
        private State _currentState;
        /// <summary>
        /// Passed to each group as the delegate itself, not its result, so the group can read the
        /// inspection type whenever it needs it instead of a value fixed at creation.
        /// </summary>
        private readonly Func<InspectionType> _inspectionTypeAccessor;
        /// <summary>
        /// One shared callback that every group built here receives, typed to take the group it
        /// concerns.
        /// </summary>
        private readonly Action<PhasedArrayConventionalContextGroup> _onVelocityChanged;

        public ContextGroupFactory(Technology groupType,
                                   Technology connectorTechnology,
                                   ConfigurationParameter configParams,
                                   IDataAreaIndexResolutionSetter dataArea,
                                   Specimen.Specimen specimenValue,
                                   DeviceCapabilities deviceCapabilities,
                                   ISetupChangedEventRaiser setupChangedEventRaiser,
                                   IDataPipelineScopeFactory dataPipelineScopeableFactory,
                                   ContextGroupBeamGenerationParametersFactory groupBeamGenerationParametersFactory,
                                   IDeviceRessourcePool ressourcePool,
                                   IBeamGenerator beamGenerator,
                                   State currentState,
                                   Func<InspectionType> inspectionTypeAccessor,
                                   Action<PhasedArrayConventionalContextGroup> onVelocityChanged)
        {
            // Only these four arguments are checked; configParams, ressourcePool, beamGenerator
            // and the delegates are stored as given. The exception has no parameter name, so it
            // does not say which of the four was null.
            if ((specimenValue == null) || (deviceCapabilities == null) || (dataPipelineScopeableFactory == null) ||
                (groupBeamGenerationParametersFactory == null))
            {
                throw new ArgumentNullException();
            }

            _currentState = currentState;
            _configParams = configParams;
            _dataArea = dataArea;
            _ressourcePool = ressourcePool;
            _specimenValue = specimenValue;
            _deviceCapabilities = deviceCapabilities;
            _groupType = groupType;
            _connectorTechnology = connectorTechnology;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            _groupBeamGenerationParametersFactory = groupBeamGenerationParametersFactory;
            _beamGenerator = beamGenerator;
            _inspectionTypeAccessor = inspectionTypeAccessor;
            _onVelocityChanged = onVelocityChanged;
        }

        /// <summary>
        /// Combines the stored dependencies with caller-supplied ids, factories, services and
        /// delegates into one new group. The setup-wide predicates canHaveAScanSynchro,
        /// canAddNGroupOfType, canChangeFormationType and setupHasMoreThanOneGroup are passed
        /// through unchanged, so the group can query rules that depend on other groups the factory
        /// knows nothing about. When transceiverMode is omitted, the enum's default value is used.
        /// </summary>
        public PhasedArrayConventionalContextGroup CreateWithDefaultValues(GroupIdentifier groupId,
                                                                           ConnectorIdentifier rootConnectorIdentifier,
                                                                           ProbeAssemblyIdentifier probeAssemblyIdentifier,
                                                                           IBeamPositioningFactory beamPositioningFactory,
                                                                           BackupAndCompareGenerator backupAndCompareGenerator,
                                                                           Func<IPhasedArrayConventionalContextGroup, bool> canHaveAScanSynchro,
                                                                           bool canPitchCatch,
                                                                           uint connectorCapabilityId,
                                                                           INotificationLock notificationLock,
                                                                           Func<int, FormationType, bool> canAddNGroupOfType,
                                                                           Func<FormationType, FormationType, bool> canChangeFormationType,
                                                                           ProbeConfigurationType probeConfigurationType,
                                                                           ISscanFactorsChangedNotifier sscanFactorsChangedNotifier,
                                                                           ICalibrationService calibrationService,
                                                                           IPulserVoltage pulserVoltage,
                                                                           bool setDefaultValues,
                                                                           Func<bool> setupHasMoreThanOneGroup,
                                                                           TransceiverMode transceiverMode = default)
        {
            // Arguments are positional and must follow the group constructor's order; several
            // neighbours share a type, such as two Technology values and the Func delegates, so a
            // misordered edit can still compile. A new allocator is requested from the pool on
            // every call, so each group holds its own context-quantity allocation.
            var contextGroup = new PhasedArrayConventionalContextGroup(groupId,
                                                                       _connectorTechnology,
                                                                       rootConnectorIdentifier,
                                                                       probeAssemblyIdentifier,
                                                                       _groupType,
                                                                       _configParams,
                                                                       _dataArea,
                                                                       _dataPipelineScopeableFactory,
                                                                       _specimenValue,
                                                                       _deviceCapabilities,
                                                                       beamPositioningFactory,
                                                                       backupAndCompareGenerator,
                                                                       _setupChangedEventRaiser,
                                                                       canHaveAScanSynchro,
                                                                       connectorCapabilityId,
                                                                       _groupBeamGenerationParametersFactory,
                                                                       notificationLock,
                                                                       _ressourcePool.CreateRessourceAllocator(RessourceType.ContextQuantity),
                                                                       _beamGenerator,
                                                                       _currentState,
                                                                       sscanFactorsChangedNotifier,
                                                                       calibrationService,
                                                                       pulserVoltage,
                                                                       _inspectionTypeAccessor,
                                                                       _onVelocityChanged,
                                                                       setupHasMoreThanOneGroup,
                                                                       canAddNGroupOfType,
                                                                       canChangeFormationType,
                                                                       canPitchCatch,
                                                                       transceiverMode: transceiverMode);

            // We want to set the default value _after_ the creation of the group, to fully configure the group
            if (setDefaultValues)
            {
                // When setDefaultValues is false, the group keeps only what its constructor set
                // up, and probeConfigurationType is not used.
                contextGroup.SetDefaultValues(probeConfigurationType);
            }

            return contextGroup;
        }

        /// <summary>
        /// Only later CreateWithDefaultValues calls see the new specimen; groups already created
        /// keep the one they were given.
        /// </summary>
        public void SetSpecimen(Specimen.Specimen specimen)
        {
            _specimenValue = specimen;
        }

        /// <summary>
        /// Only groups created after this call start from the new state.
        /// </summary>
        public void OnStateChanged(State newState)
        {
            _currentState = newState;
        }
    }
}
