/*
 * Holds a data-layer configuration for acquisition groups and keeps three stores in step: a cached
 * configuration of groups and contexts, a legacy facade that programs the hardware, and a context
 * adapter that tracks per-group context counts. Group changes (add, remove, clear, swap) update
 * the cache and then push the new group quantity to both the facade and the adapter. Applying a
 * law set resizes the group's contexts, programs the laws through the facade, checks that the
 * facade took the same context count, and then restores beam gains and requested A-scan timing.
 * Fast copies move cached groups, applied laws, encoders and each sub-configuration from another
 * instance of this same class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using HALServiceGatewayBridge;
using LegacyFacadeCLI;
using static LegacyFacadeCLI.LegacyFacadeEnums;
using static LegacyFacadeCLI.LegacyFacadeStructs;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.UltrasoundTechnology;
using ConnectorType = LegacyFacadeCLI.LegacyFacadeEnums.ConnectorType;
using GroupType = LegacyFacadeCLI.LegacyFacadeEnums.GroupType;

namespace Minoza.BusinessCore.Programming.Online
{
    internal class DataLayerConfiguration : IDataLayerConfiguration
    {
        /// <summary>
        /// Group 0,0 is the one programmed in the legacy facade when no groups remain in the cache.
        /// </summary>
        static readonly GroupIdentifier DefaultGroupIdentifier = new GroupIdentifier(0, 0);

        readonly CachedConfiguration _cachedConfiguration;
        /// <summary>
        /// Latest law set per group, stored by ApplyLawsConfiguration and read by
        /// GetAppliedLawsConfiguration. The dictionary is passed in, and FastCopyFrom refills it in
        /// place instead of replacing it.
        /// </summary>
        readonly Dictionary<GroupIdentifier, LawsConfiguration> _appliedLawsConfigurations;
        readonly BusinessGroupToDataLayerContextAdapter _toDataLayerContextAdapter;
        readonly IAcquisitionConfiguration _acquisitionConfiguration;
        readonly LegacyLawsBuilder _legacyLawsBuilder;
        readonly ILegacyFacade _legacyFacade;
        readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
        readonly GetGroupTypeHandler _getGroupType;
        readonly GetConnectorTypeHandler _getConnectorType;
        readonly EncodersDataLayerConfiguration _encodersDataLayerConfiguration;

        public IDataLayerAScanConfiguration AScan { get; }

        public IDataLayerCScanGateConfiguration CScanGate { get; }

        public IDataLayerTotalFocusingMethodConfiguration TotalFocusingMethod { get; }

        public IDataLayerPulserConfiguration Pulser { get; }

        public IDataLayerReceiverConfiguration Receiver { get; }

        /// <summary>
        /// Encoder state lives in the encoder sub-configuration; this property only forwards to it.
        /// </summary>
        public IReadOnlyList<IDataLayerEncoder> Encoders
        {
            get => _encodersDataLayerConfiguration.Encoders;
            set => _encodersDataLayerConfiguration.Encoders = value;
        }

        public DataLayerConfiguration(IDataProgrammingBuilder builder, ILegacyFacade legacyFacade, IMechanicalDataProducer mechanicalDataProducer, Dictionary<GroupIdentifier, LawsConfiguration> appliedLawsConfigurations, BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter, IAcquisitionConfiguration acquisitionConfiguration, CachedConfiguration configuration, IUltrasoundDataProducer ultrasoundDataProducer, GetGroupTypeHandler getGroupType, GetConnectorTypeHandler getConnectorType)
        {
            _legacyFacade = legacyFacade;
            _cachedConfiguration = configuration;
            // AScan is created before the laws builder further down, which takes it as an
            // argument.
            AScan = builder.CreateAScanGateConfiguration();
            CScanGate = builder.CreateCScanGateConfiguration(getGroupType, getConnectorType);
            TotalFocusingMethod = builder.CreateTotalFocusingMethodConfiguration();
            Pulser = builder.CreatePulserConfiguration();
            Receiver = builder.CreateReceiverConfiguration();
            var defaultDebounceFilterIndex = builder.CreateCapabilities().GetDefaultDebounceFilterIndex();
            _toDataLayerContextAdapter = toDataLayerContextAdapter;
            _acquisitionConfiguration = acquisitionConfiguration;
            _legacyLawsBuilder = new LegacyLawsBuilder(_legacyFacade, AScan);
            _getGroupType = getGroupType;
            _getConnectorType = getConnectorType;

            _encodersDataLayerConfiguration = new EncodersDataLayerConfiguration(mechanicalDataProducer, defaultDebounceFilterIndex);
            _appliedLawsConfigurations = appliedLawsConfigurations;
            // When statistics are enabled, a timed provider is built from the same inputs, so both
            // choices are driven the same way.
            _programmingInterfaceProvider = Statistics.IsEnabled ? new TimedProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType) : new ProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType);
        }

        public bool CanFastCopyFrom(IDataLayerConfiguration source)
        {
            // The `?.` with `== true` makes a sub-configuration that is not of the expected
            // concrete type give false instead of throwing. FastCopyFrom depends on this check
            // passing.
            if (source is DataLayerConfiguration conf
                && (AScan as AScanConfiguration)?.CanFastCopyFrom(conf.AScan) == true
                && (CScanGate as CScanGateConfiguration)?.CanFastCopyFrom(conf.CScanGate) == true
                && (TotalFocusingMethod as TotalFocusingMethodConfiguration)?.CanFastCopyFrom(conf.TotalFocusingMethod) == true
                && (Pulser as PulserConfiguration)?.CanFastCopyFrom(conf.Pulser) == true
                && (Receiver as ReceiverConfiguration)?.CanFastCopyFrom(conf.Receiver) == true)
            {
                return true;
            }

            return false;
        }

        public void ResetAllEncoders()
        {
            _encodersDataLayerConfiguration.ResetAllEncoders();
        }

        public void PresetEncoder(EncoderIdentifier identifier, bool isReset = false)
        {
            _encodersDataLayerConfiguration.PresetEncoder(identifier, isReset);
        }

        public PaceSourceType PaceSourceType
        {
            get => _acquisitionConfiguration.PaceSourceType;
            set => _acquisitionConfiguration.PaceSourceType = value;
        }

        public void FastCopyFrom(IDataLayerConfiguration source)
        {
            // Casts without checking, so a source that failed CanFastCopyFrom throws
            // InvalidCastException here or at the sub-configuration casts below.
            var sourceConfiguration = (DataLayerConfiguration)source;

            // Contents are copied into this instance's existing collections, so other holders of
            // these collections see the new values.
            _cachedConfiguration.Groups.AssignFrom(sourceConfiguration._cachedConfiguration.Groups);
            _appliedLawsConfigurations.AssignFrom(sourceConfiguration._appliedLawsConfigurations);
            _encodersDataLayerConfiguration.SetEncodersLocal(source.Encoders);

            ((AScanConfiguration)AScan).FastCopyFrom(sourceConfiguration.AScan);
            ((CScanGateConfiguration)CScanGate).FastCopyFrom(sourceConfiguration.CScanGate);
            ((TotalFocusingMethodConfiguration)TotalFocusingMethod).FastCopyFrom(sourceConfiguration.TotalFocusingMethod);
            ((PulserConfiguration)Pulser).FastCopyFrom(sourceConfiguration.Pulser);
            ((ReceiverConfiguration)Receiver).FastCopyFrom(sourceConfiguration.Receiver);

            // Written through the property, so the value lands in the acquisition configuration.
            PaceSourceType = source.PaceSourceType;
        }

        public void FastCopyEncoders(IDataLayerConfiguration source)
        {
            _encodersDataLayerConfiguration.SetEncodersLocal(source.Encoders);
        }

        public void ApplyConfiguration(OutputSetup configuration, Dictionary<uint, uint> legacyGroupIndexMap)
        {
        }

        public void ApplyLawsConfiguration(LawsConfiguration lawsConfiguration)
        {
            // The beam gains are read before the context count and laws change, so they can be
            // written back afterwards.
            var groupId = lawsConfiguration.GroupId;
            var beamGainsBackup = BackupBeamGains(groupId);
            // The cached context list is resized before the laws are built and applied.
            SetContextQuantity(groupId, (uint)lawsConfiguration.LawCount);

            LawInput lawInput = _legacyLawsBuilder.BuildLawInput(lawsConfiguration);
            List<LawOutput> lawOutput = _legacyLawsBuilder.BuildLawOutputs(lawsConfiguration.Laws, lawsConfiguration.PulserElementOffset, lawsConfiguration.ReceiverElementOffset);

            var generationOption = new LawGenerationOptions { applyGateVelocityCorrection = true };
            // The law set is recorded before ApplyLaws runs, so it is stored even if the context
            // check below throws.
            _appliedLawsConfigurations[groupId] = lawsConfiguration;
            _legacyFacade.ApplyLaws(groupId.ProgrammingIndex, lawInput, generationOption, lawOutput);


            var requestedContext = lawsConfiguration.LawCount;
            var applyledContext = _legacyFacade.GetContextQuantity(groupId.ProgrammingIndex);

            // If the facade reports a context count that differs from the law count, this throws
            // before the adapter is updated or any gains are restored.
            if (requestedContext != applyledContext)
            {
                throw new InvalidOperationException($"Apply beam failed.\nContext quantity ({requestedContext}) is not the same than the one in legacy ({applyledContext}).");
            }

            _toDataLayerContextAdapter.SetContextQuantity((int)groupId.ProgrammingIndex, (uint)lawsConfiguration.LawCount);
            // Gains are restored only after the adapter holds the new count, because
            // ApplyBeamGains loops over GetContextQuantity, which reads the adapter.
            ApplyBeamGains(groupId, beamGainsBackup);

            // PointsQuantity is taken from the first A-scan length entry the programming interface
            // returns.
            _cachedConfiguration.Groups[groupId].PointsQuantity = (int?)_programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanLength().FirstOrDefault().Value.PointQuantity;

            // The law input's time values are multiplied by the seconds-to-nanoseconds factor. The
            // range is rounded to six decimals and the start is not.
            var nanoSecond = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Nanosecond);

            AScan.SetRequestedAScanRange(groupId, Math.Round(lawInput.timeRange * nanoSecond, 6));
            AScan.SetRequestedAScanStart(groupId, lawInput.timeStart * nanoSecond);
        }

        /// <summary>
        /// Grows or shrinks the cached group's context list to the requested count. It does nothing
        /// when the count already matches.
        /// </summary>
        public void SetContextQuantity(GroupIdentifier groupId, uint contextQuantity)
        {
            // The parameter is unsigned, so only zero is rejected here.
            if (contextQuantity <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(contextQuantity), "ContextQuantity must be greater than 0");
            }

            CachedGroup group = _cachedConfiguration.GetGroup(groupId);
            List<ContextOutputSetup> contextOutputSetups = group.ContextOutputSetups;

            if (contextQuantity == contextOutputSetups.Count)
            {
                return;
            }

            // Growing copies the first existing context, so new contexts inherit its settings. For
            // example, 2 contexts with a request of 5 gives ruleOfThree = 3 and three copies of
            // context 0.
            if (contextQuantity > contextOutputSetups.Count)
            {
                var contextOutputSetup = contextOutputSetups.FirstOrDefault();
                var ruleOfThree = contextQuantity - contextOutputSetups.Count;

                for(int i = 0; i < ruleOfThree; i++)
                {
                    if (contextOutputSetup != null)
                    {
                        group.AddCopyOf(contextOutputSetup);
                    }
                    else
                    {
                        // With no context to copy, a default context is added and seeded with the
                        // range and start of the first A-scan length and start entries from the
                        // programming interface.
                        group.AddDefaultContext();
                        group.GetContext(i).RequestedAScanRange = this._programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanLength().First().Value.Range;
                        group.GetContext(i).RequestedAScanStart = this._programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanStart().First().Value.Start;
                    }
                }
            }
            else
            {
                // Shrinking keeps the leading contexts and drops the tail. For example, with 5
                // contexts and a request of 2, countDifference is 3, index is 2, and
                // RemoveRange(2, 3) leaves contexts 0 and 1.
                var countDifference = contextOutputSetups.Count - contextQuantity;
                var index = contextOutputSetups.Count - countDifference;

                contextOutputSetups.RemoveRange((int)index, (int)countDifference);
            }
        }

        public uint GetGateQuantity(GroupIdentifier groupId)
        {
            return 3;
        }

        public void SetGateQuantity(GroupIdentifier groupId, uint gateQuantity)
        {
        }

        public LawsConfiguration GetAppliedLawsConfiguration(GroupIdentifier groupId)
        {
            // Gives the default value for a group that has never had laws applied.
            return _appliedLawsConfigurations.GetOrDefault(groupId);
        }

        public uint GetGroupQuantity()
        {
            return (uint)_cachedConfiguration.GroupCount;
        }

        public void ActivateDigitalInputData()
        {
            _encodersDataLayerConfiguration.ActivateDigitalInputData();
        }

        /// <summary>
        /// Each add, remove or clear ends with UpdateGroupQuantity so the facade and the adapter
        /// match the cache.
        /// </summary>
        public void AddNewGroup(GroupIdentifier identifier)
        {
            _cachedConfiguration.AddGroup(new CachedGroup {GroupIdentifier = identifier, ID = identifier.Identifier});
            UpdateGroupQuantity();
        }

        public void Remove(GroupIdentifier identifier)
        {
            _cachedConfiguration.RemoveGroup(identifier);
            UpdateGroupQuantity();
        }

        public void Clear()
        {
            _cachedConfiguration.ClearGroups();
            UpdateGroupQuantity();
        }

        /// <summary>
        /// Removes the cached groups missing from the list, then adds the listed groups not yet
        /// cached. Because removals come first, the count can reach zero in between, which runs
        /// HandleEmptiness before groups are added back.
        /// </summary>
        public void SwapGroups(IReadOnlyList<GroupIdentifier> groupIdentifiers)
        {
            var toRemove = _cachedConfiguration.GetGroupIdentifiers().Where(identifier => !groupIdentifiers.Contains(identifier)).ToList();

            foreach (var identifier in toRemove)
            {
                Remove(identifier);
            }

            var toAdd = groupIdentifiers.Where(identifier => !_cachedConfiguration.GetGroupIdentifiers().Contains(identifier)).ToList();

            foreach (var identifier in toAdd)
            {
                AddNewGroup(identifier);
            }

            UpdateGroupQuantity();
        }

        public IReadOnlyList<GroupIdentifier> GetGroupIdentifiers()
        {
            return _cachedConfiguration.GetGroupIdentifiers();
        }

        /// <summary>
        /// Reads the count from the adapter, not from the cache or the facade.
        /// </summary>
        public uint GetContextQuantity(GroupIdentifier groupId)
        {
            return _toDataLayerContextAdapter.GetContextQuantity((int)groupId.ProgrammingIndex);
        }

        public void AttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfiguration, IContextIdConverter converter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Pushes the cache's group count to the legacy facade and the context adapter. An empty
        /// cache is handled separately, because the facade is never given a count of zero.
        /// </summary>
        void UpdateGroupQuantity()
        {
            var groupQuantity = (uint)_cachedConfiguration.Groups.Count;

            if (groupQuantity == 0)
            {
                HandleEmptiness();
                return;
            }

            _legacyFacade.SetGroupQuantity(groupQuantity);
            _toDataLayerContextAdapter.SetGroupQuantity((uint)_cachedConfiguration.GroupCount, 1);
        }

        /// <summary>
        /// Keeps one group in the facade while the adapter records zero groups. The default group
        /// is switched to phased-array connector and group types only when either current type is
        /// not phased array.
        /// </summary>
        void HandleEmptiness()
        {

            _legacyFacade.SetGroupQuantity(1);
            if (_getConnectorType(DefaultGroupIdentifier) != Technology.PhasedArrayUltrasound || _getGroupType(DefaultGroupIdentifier) != Technology.PhasedArrayUltrasound)
            {
                _legacyFacade.SetGroupType(0, ConnectorType.PhasedArray, GroupType.PhasedArray);
            }
            _toDataLayerContextAdapter.SetGroupQuantity(0, 1);
        }

        /// <summary>
        /// Reads one gain per context, using the count the adapter held before the new laws were
        /// applied.
        /// </summary>
        List<double> BackupBeamGains(GroupIdentifier groupId)
        {
            var contextQuantity = GetContextQuantity(groupId);

            var backupBeamGains = new List<double>();
            for (int i = 0; i < contextQuantity; i++)
            {
                backupBeamGains.Add(_legacyFacade.GetBeamGain(groupId.ProgrammingIndex, (uint)i));
            }

            return backupBeamGains;
        }

        /// <summary>
        /// Writes the saved gains back by context index. Contexts beyond the saved count get the
        /// first saved gain. For example, a backup of [1.5, 2.0] with 4 new contexts sets 1.5, 2.0,
        /// 1.5, 1.5.
        /// </summary>
        void ApplyBeamGains(GroupIdentifier groupId, IReadOnlyList<double> beamGainsBackup)
        {
            var rescueBeamGainCount = beamGainsBackup.Count;
            var newContextCount = GetContextQuantity(groupId);

            for (int i = 0; i < newContextCount; i++)
            {
                // With an empty backup this is 0, so no gain is written.
                var rescuedBeamGain = beamGainsBackup.ElementAtOrDefault(0);

                if (i < rescueBeamGainCount)
                {
                    rescuedBeamGain = beamGainsBackup[i];
                }

                // Gains approximately equal to zero are skipped, so those contexts keep whatever
                // gain the facade holds after the laws are applied.
                if (!Comparison.AreApproximatelyEqual(0, rescuedBeamGain))
                {
                    _legacyFacade.SetBeamGain(groupId.ProgrammingIndex, (uint)i, rescuedBeamGain);
                }
            }
        }
    }
}
