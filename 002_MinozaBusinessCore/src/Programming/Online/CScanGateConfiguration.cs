/*
 * Maps gate settings for C-scan groups onto two back ends. Start, width, threshold, polarity and
 * amplitude size go through per-context programming interfaces. Synchronization, measurement mode,
 * peak mode and geometry go through the legacy facade, addressed by the group's programming index.
 * Two in-memory caches, keyed by group identifier and gate, hold each gate's enabled flag and
 * configuration type, and the facade geometry is always derived from both. Times arrive in
 * microseconds and are scaled by 1000 before being sent, and readings are divided by 1000 on the
 * way back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using HALServiceGatewayBridge;
using LegacyFacadeCLI;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology;
using Gate = LegacyFacadeCLI.LegacyFacadeEnums.Gate;
using GateGeometry = LegacyFacadeCLI.LegacyFacadeEnums.GateGeometry;
using GateSynchronization = LegacyFacadeCLI.LegacyFacadeEnums.GateSynchronization;


namespace Minoza.BusinessCore.Programming.Online
{
    internal class CScanGateConfiguration
        : IDataLayerCScanGateConfiguration
    {
        /// <summary>
        /// Handles settings addressed by programming index and gate enum rather than by context.
        /// </summary>
        readonly ILegacyFacade _legacyFacade;
        /// <summary>
        /// Supplies programming interfaces for a whole group or for one of its contexts, and the
        /// group's context id list.
        /// </summary>
        private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
        /// <summary>
        /// Per gate configuration type, keyed by GetCacheGateKey. It is kept while a gate is
        /// disabled, so re-enabling restores the previous geometry.
        /// </summary>
        private readonly Dictionary<uint, GateConfigurationType> _cachedGateGeometry = new Dictionary<uint, GateConfigurationType>();
        /// <summary>
        /// Per gate enabled flag. A gate that is absent reads as disabled.
        /// </summary>
        private readonly Dictionary<uint, bool> _cachedGateEnabled  = new Dictionary<uint, bool>();

        public CScanGateConfiguration(
            ILegacyFacade legacyFacade,
            IUltrasoundDataProducer ultrasoundDataProducer, 
            BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter, 
            GetGroupTypeHandler getGroupType, 
            GetConnectorTypeHandler getConnectorType)
        {
            // The timed provider is chosen only while diagnostic statistics are on. Both variants
            // receive the same four arguments.
            _legacyFacade = legacyFacade;
            this._programmingInterfaceProvider = Diagnostic.Statistics.IsEnabled
                ? new Diagnostic.TimedProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType)
                : new ProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType);
        }
        
        public bool CanFastCopyFrom(IDataLayerCScanGateConfiguration source)
        {
            // FastCopyFrom casts without checking, so it relies on this returning true first.
            return source is CScanGateConfiguration;
        }

        /// <summary>
        /// Copies only the two caches, nothing on the hardware side. Start, width, threshold and
        /// the other device settings stay as they are.
        /// </summary>
        public void FastCopyFrom(IDataLayerCScanGateConfiguration source)
        {
            var origin = (CScanGateConfiguration) source;
            _cachedGateGeometry.AssignFrom(origin._cachedGateGeometry);
            _cachedGateEnabled.AssignFrom(origin._cachedGateEnabled);
        }

        public bool GetGateEnabled(GroupIdentifier groupId, uint gateId)
        {
            bool result;
            // A missing key leaves result at its default, so a gate never set reads as disabled.
            _cachedGateEnabled.TryGetValue(GetCacheGateKey(groupId.Identifier, gateId), out result);
            return result;
        }

        public GateConfigurationType GetGateConfiguration(GroupIdentifier groupId, uint gateId)
        {
            GateConfigurationType result;
            if (!_cachedGateGeometry.TryGetValue(GetCacheGateKey(groupId.Identifier, gateId), out result))
            {
                // SoundPath is the same default SetGateEnabled uses, so a gate enabled without a
                // configuration reports the geometry it was given.
                return GateConfigurationType.SoundPath;
            }
            else
            {
                return result;
            }
        }

        public double GetGateStart(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            // Only the first entry of the answer is used. The stored value is divided by 1000, so
            // 12340 comes back as 12.34 microseconds.
            return this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId).GetGateStart((ushort)gateId)
                         .FirstOrDefault()
                         .Value.Start / 1000d;
        }

        public double GetGateWidth(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            // Same first-entry rule and the same 1000 divisor as GetGateStart.
            return _programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId).GetGateLength((ushort)gateId)
                         .FirstOrDefault()
                         .Value.Length / 1000d;
        }

        public double GetGateThreshold(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            var gateConfigAnswer = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId).GetGateConfig((ushort)gateId);

            // The conversion receives the whole answer, so it decides which context's level
            // becomes the result.
            return ApplicationHsgConversions.ConvertThresholdFromHsgToApplication(gateConfigAnswer);
        }

        public SynchronizationSource GetGateSynchronization(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            // Gate 0 is answered without querying the facade.
            if (gateId == 0)
            {   // gate A is always MainBang
                return SynchronizationSource.CreateMainBang();
            }

            var gateSynchronization = _legacyFacade.GetGateSynchronization(groupId.ProgrammingIndex, (Gate)gateId);

            switch (gateSynchronization)
            {
                case GateSynchronization.MainBang:
                    return SynchronizationSource.CreateMainBang();
                case GateSynchronization.Gate1:
                case GateSynchronization.Gate2:
                case GateSynchronization.Gate3:
                    // The GateSynchronization value is used directly as the source gate id, which
                    // SetGateSynchronization relies on when it casts back.
                    var syncSourceId = (uint)gateSynchronization;
                    GateEventType syncEventType = GetGateEventType(groupId, syncSourceId);
                    if (gateSynchronization == GateSynchronization.Gate1)
                    {
                        // in legacy the event on Gate A is always set to be the start of the gate,
                        // whereas we can allow the slave gate to use the peak.
                        syncEventType = GateEventType.Crossing;
                    }
                    return SynchronizationSource.CreateGate(syncSourceId, syncEventType);
                default:
                    // Any other facade value raises NotSupportedException rather than guessing a
                    // source.
                    throw new NotSupportedException(string.Format("Invalid or unsupported {0} '{1}'.", nameof(GateSynchronization),
                        gateSynchronization));
            }
        }

        public GateEventType GetGateEventType(GroupIdentifier groupId, uint gateId)
        {
            // Reads the facade measurement mode of the gate and converts it to the business event
            // type. GetGateSynchronization also calls this for the source gate.
            return LegacyEnumConverter.GetBusinessGateEventType(_legacyFacade.GetGateMeasurementMode(groupId.ProgrammingIndex, (Gate)gateId));
        }

        public GatePeakType GetGatePeakType(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            return LegacyEnumConverter.GetBusinessGatePeakType(_legacyFacade.GetGatePeakMode(groupId.ProgrammingIndex, (Gate)gateId));
        }

        public GateSignalPolarity GetGateSignalPolarity(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            var gateConfigAnswer = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId).GetGateConfig((ushort)gateId);
            // First throws when the answer is empty. Otherwise the polarity of the first context
            // stands for the gate.
            var firstGateConfig = gateConfigAnswer.Values.First();

            return ApplicationHsgConversions.ConvertPolarityFromHsgToApplication(firstGateConfig);
        }

        public bool GetSoftProcessed(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            // Returns false for every gate. None of the arguments is read.
            return false;
        }

        public void SetGateEnabled(GroupIdentifier groupId, uint gateId, bool enabled)
        {
            if (enabled)
            {
                GateConfigurationType cachedConfiguration;
                if (!_cachedGateGeometry.TryGetValue(GetCacheGateKey(groupId.Identifier, gateId), out cachedConfiguration))
                {
                    // With no cached configuration the gate is enabled as SoundPath, giving Normal
                    // geometry.
                    cachedConfiguration = GateConfigurationType.SoundPath;
                }
                _legacyFacade.SetGateGeometry(groupId.ProgrammingIndex, (Gate)gateId,
                    cachedConfiguration == GateConfigurationType.TrueDepth
                        ? GateGeometry.AlarmOnly
                        : GateGeometry.Normal);
                // Writes the resolved configuration back, so a defaulted SoundPath becomes cached.
                _cachedGateGeometry[GetCacheGateKey(groupId.Identifier, gateId)] = cachedConfiguration;
            }
            else
            {
                // Disabling touches only the facade geometry and leaves the cached configuration
                // in place for the next enable.
                _legacyFacade.SetGateGeometry(groupId.ProgrammingIndex, (Gate)gateId, GateGeometry.Off);
            }
            // Set in both branches, after the facade call.
            _cachedGateEnabled[GetCacheGateKey(groupId.Identifier, gateId)] = enabled;
        }

        public void SetGateConfiguration(GroupIdentifier groupId, uint gateId, GateConfigurationType configuration)
        {
            // An unchanged configuration returns early and sends nothing to the facade.
            if (_cachedGateGeometry.ContainsKey(GetCacheGateKey(groupId.Identifier, gateId))
                && _cachedGateGeometry[GetCacheGateKey(groupId.Identifier, gateId)] == configuration)
            {
                return;
            }
            _cachedGateGeometry[GetCacheGateKey(groupId.Identifier, gateId)] = configuration;
            // A disabled gate only updates the cache. The new geometry reaches the facade when
            // SetGateEnabled(true) later reads it.
            if (GetGateEnabled(groupId, gateId))
            {
                _legacyFacade.SetGateGeometry(groupId.ProgrammingIndex, (Gate)gateId,
                    configuration == GateConfigurationType.TrueDepth
                        ? GateGeometry.AlarmOnly
                        : GateGeometry.Normal);
            }
        }

        public void SetGateStart(GroupIdentifier groupId, uint contextId, uint gateId, double gateStartInMicroSeconds)
        {
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId);
            var gateStartRequest = new GateStartRequest();
            var gateStart = new GateStart();
            // Scaled by 1000 before rounding, so 1.5 becomes 1500 and is then rounded with
            // resolution 10. The request carries one entry for the given context.
            double dblValue = gateStartInMicroSeconds * 1000;
            gateStart.Start = Rounding.RoundToResolutionLikeMXU42(dblValue, 10);
            gateStartRequest.Add(gateStart);
            programming.SetGateStart((ushort)gateId, gateStartRequest);
        }

        public void SetGateWidth(GroupIdentifier groupId, uint contextId, uint gateId, double gateWidthInMicroSeconds)
        {
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId);
            var gateLengthRequest = new GateLengthRequest();
            var gateLength = new GateLength();
            double dblValue = gateWidthInMicroSeconds * 1000;
            // Same scaling and rounding as SetGateStart, applied to the gate length.
            gateLength.Length = Rounding.RoundToResolutionLikeMXU42(dblValue, 10);
            gateLengthRequest.Add(gateLength);
            programming.SetGateLength((ushort)gateId, gateLengthRequest);
        }

        public void SetGateSynchronization(GroupIdentifier groupId, uint contextId, uint gateId, SynchronizationSource synchronizationSource)
        {
            if (synchronizationSource.IsMainBang)
            {
                // Main bang on gate 0 is dropped silently. A gate source for gate 0 is still
                // forwarded below.
                if (gateId == 0)
                {   // gate A cannot have its synchronization changed, always MainBang
                    return;
                }
                _legacyFacade.SetGateSynchronization(groupId.ProgrammingIndex, contextId, (Gate)gateId, GateSynchronization.MainBang);
            }
            else
            {
                // A null GateId becomes 0 before the cast. Gate ids 1 to 3 map onto the Gate1 to
                // Gate3 values that GetGateSynchronization casts back to uint.
                var gateSynchronization = (GateSynchronization)synchronizationSource.GateId.GetValueOrDefault();

                _legacyFacade.SetGateSynchronization(groupId.ProgrammingIndex, contextId, (Gate)gateId, gateSynchronization);
            }
        }

        public void SetGateThreshold(GroupIdentifier groupId, uint contextId, uint gateId, double threshold)
        {
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId);
            // Read-modify-write: the current configuration is fetched so the conversion can build
            // the new one from it and not only from the threshold.
            var gateConfigAnswer = programming.GetGateConfig((ushort)gateId);

            var gateConfig = ApplicationHsgConversions.ConvertThresholdFromApplicationToHsg(threshold, gateConfigAnswer);

            var gateConfigRequest = new GateConfigRequest();
            gateConfigRequest.Add(gateConfig);

            programming.SetGateConfig((ushort)gateId, gateConfigRequest);
        }

        public void SetGroupGateThreshold(GroupIdentifier groupId, uint gateId, IEnumerable<double> thresholds)
        {
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId);
            // One group-level read. Entries are then picked from it by context id and changed in
            // place before being sent back.
            var gateConfigAnswer = programming.GetGateConfig((ushort)gateId);

            var gateConfigRequest = new GateConfigRequest();
            ushort contextIndex = 0;
            var contexIdList = _programmingInterfaceProvider.GetDataLayerContextIdList(groupId);
            // Thresholds are paired with context ids in list order. Extra thresholds beyond the
            // list are dropped, and with fewer thresholds only the first contexts are sent.
            foreach (var threshold in thresholds)
            {
                if (contextIndex >= contexIdList.Count)
                {
                    break;
                }
                // Scaled by 1000 and truncated by the uint cast, so 0.4567 becomes 456. Any
                // existing levels of that context are replaced by this single level.
                var gateLevel = new GateLevel { Threshold = (uint)(threshold * 1000) };
                var gateLevels = new List<GateLevel> { gateLevel };
                gateConfigAnswer[contexIdList[contextIndex]].GateLevels = gateLevels;
                gateConfigRequest.Add(gateConfigAnswer[contexIdList[contextIndex]]);
                contextIndex++;
            }
            
            programming.SetGateConfig((ushort)gateId, gateConfigRequest);
        }

        public void SetGateEventType(GroupIdentifier groupId, uint gateId, GateEventType eventType)
        {
            // Only the programming index and gate address the facade, so the mode applies to the
            // gate in the whole group.
            _legacyFacade.SetGateMeasurementMode(groupId.ProgrammingIndex, (Gate)gateId, LegacyEnumConverter.GetLegacyGateMeasurementMode(eventType));
        }

        public void SetGatePeakType(GroupIdentifier groupId, uint contextId, uint gateId, GatePeakType peakType)
        {
            // contextId is not used. The peak mode is set per group and gate through the facade.
            _legacyFacade.SetGatePeakMode(groupId.ProgrammingIndex, (Gate)gateId, LegacyEnumConverter.GetLegacyGatePeakMode(peakType));
        }

        private GateSignalPolarity ChooseGateSignalPolarityAccordingToRectification(GroupIdentifier groupId)
        {
            // Rectified signals use Positive polarity. Only the unrectified RF signal gets
            // Absolute.
            RectificationType rectification = LegacyEnumConverter.GetBusinessRectificationType(_legacyFacade.GetRectification(groupId.ProgrammingIndex));
            if (rectification != RectificationType.NoRectification)
            {
                return GateSignalPolarity.Positive;
            }

            //RF case:
            return GateSignalPolarity.Absolute;
        }

        public void SetGateSignalPolarity(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            // No polarity is passed in. It follows the group's rectification at the time of this
            // call.
            var polarity = ChooseGateSignalPolarityAccordingToRectification(groupId);
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId);
            var gateConfigAnswer = programming.GetGateConfig((ushort)gateId);
            var gateConfig = ApplicationHsgConversions.ConvertPolarityFromApplicationToHsg(polarity, gateConfigAnswer);

            var gateConfigRequest = new GateConfigRequest();
            gateConfigRequest.Add(gateConfig);

            programming.SetGateConfig((ushort)gateId, gateConfigRequest);
        }

        public uint GetAmplitudeDataSize(GroupIdentifier groupId, uint gateId)
        {
            // First throws on an empty answer. Only the first context's data size is read.
            var gateConfigAnswer =
                this._programmingInterfaceProvider.GetProgrammingInterface(groupId).GetGateConfig((ushort)gateId)
                    .First();

            switch (gateConfigAnswer.Value.AmplitudeDataSize)
            {
                case DataSize.Enum._8Bits: return 8;
                case DataSize.Enum._10Bits: return 10;
                case DataSize.Enum._12Bits: return 12;
                case DataSize.Enum._16Bits: return 16;
                // Any unlisted data size is reported as 16 bits, the same as _16Bits.
                default: return 16;
            }
        }

        #region Group Methods

        /// <summary>
        /// Sends one start entry per input value, in input order, in a single group-level request.
        /// An empty input sends an empty request.
        /// </summary>
        public void SetGroupGateStart(GroupIdentifier groupId, uint gateId, IEnumerable<double> allGateStartsInMicroSeconds)
        {
            var gateRequest = new GateStartRequest();
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId);
            foreach (double gateStartVal in allGateStartsInMicroSeconds)
            {
                // Same microsecond to nanosecond scaling and resolution-10 rounding as
                // SetGateStart.
                double gateStart = Rounding.RoundToResolutionLikeMXU42(gateStartVal * 1000/*nsec*/, 10);
                GateStart g = new GateStart() { Start = gateStart };
                gateRequest.Add(g);
            }
            programming.SetGateStart((ushort)gateId, gateRequest);

        }

        /// <summary>
        /// Length counterpart of SetGroupGateStart, with the same order, scaling and rounding.
        /// </summary>
        public void SetGroupGateWidth(GroupIdentifier groupId, uint gateId, IEnumerable<double> allGateLengthsInMicroSeconds)
        {
            var gateRequest = new GateLengthRequest();
            var programming = this._programmingInterfaceProvider.GetProgrammingInterface(groupId);
            foreach (double gateLengthVal in allGateLengthsInMicroSeconds)
            {
                double gateLength = Rounding.RoundToResolutionLikeMXU42(gateLengthVal * 1000/*nsec*/, 10);
                GateLength g = new GateLength() { Length  = gateLength };
                gateRequest.Add(g);
            }
            programming.SetGateLength((ushort)gateId, gateRequest);
        }        
#endregion




        /// <summary>
        /// The group id is shifted four bits and the gate id added, so group 3, gate 2 gives 50.
        /// Keys stay distinct only while gateId is below 16.
        /// </summary>
        private static uint GetCacheGateKey(uint groupId, uint gateId)
        {
            return (groupId << 4) + gateId;
        }
    }
}
