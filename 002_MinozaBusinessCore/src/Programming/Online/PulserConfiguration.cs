/*
 * Programs pulser settings for ultrasound groups and connectors. Values are written both to a
 * shared cache of per-connector settings and to the legacy facade, addressed by each group's
 * programming index. Frequency and pulse width go straight to the facade, and voltage goes through
 * the data producer's conventional or phased-array programmer for the group's first data-layer
 * context. Pulser index changes are cached, pushed once to the connector's first group, read back,
 * and marked configured, so a repeated identical call reaches the facade only until that flag is
 * set.
 */
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Online
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Unit;

    using LegacyFacadeCLI;

    using HALServiceGatewayBridge;

    using BaseUtil.Net.Math;

    internal class PulserConfiguration : IDataLayerPulserConfiguration
    {
        private readonly CachedConfiguration _cachedConfiguration;
        private readonly ILegacyFacade _legacyFacade;
        private readonly Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> _groupToConnectorMap;
        private readonly IUltrasoundDataProducer _ultrasoundDataProducer;
        private readonly BusinessGroupToDataLayerContextAdapter _adapter;
        private readonly DeviceCapabilities _caps;

        public PulserConfiguration(IUltrasoundDataProducer utDataProd, ILegacyFacade legacyFacade, CachedConfiguration configuration, Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> groupToConnectorMap, DeviceCapabilities caps, BusinessGroupToDataLayerContextAdapter adapter)
        {
            _cachedConfiguration = configuration;
            _legacyFacade = legacyFacade;
            _groupToConnectorMap = groupToConnectorMap;
            _caps = caps;
            _ultrasoundDataProducer = utDataProd;
            _adapter = adapter;
        }

        /// <summary>
        /// All state lives in the shared cache and the facade, so any PulserConfiguration qualifies
        /// and FastCopyFrom has nothing to transfer.
        /// </summary>
        public bool CanFastCopyFrom(IDataLayerPulserConfiguration source)
        {
            // no copy at this time as we pass on it all
            return source is PulserConfiguration;
        }

        public void FastCopyFrom(IDataLayerPulserConfiguration source)
        {
            // no copy at this time as we pass on it all
        }

        public double GetPulserFrequency(GroupIdentifier groupId)
        {
            return _legacyFacade.GetFrequency(groupId.ProgrammingIndex);
        }

        public void SetPulserFrequency(GroupIdentifier groupId, double frequencyMHz)
        {
            // The indexer throws KeyNotFoundException for a group that has no connector mapping.
            var item = _groupToConnectorMap[groupId];
            var frequencyRad = UnitUtils.Convert(frequencyMHz, UnitType.Megahertz, UnitType.Radian);
            var cachedModel = _cachedConfiguration.Connectors.GetOrAdd(item, () => new CachedConnector());

            // A phased-array pulser takes precedence over a conventional one. The cache receives
            // the converted radian value, while the facade below receives megahertz.
            if (cachedModel.PhasedArrayPulser != null)
            {
                cachedModel.PhasedArrayPulser.Value.SetFrequency(frequencyRad);
            }
            else if (cachedModel.ConventionalPulser != null)
            {
                cachedModel.ConventionalPulser.Value.Pulser.InspectionFrequency = frequencyRad;
            }

            // Every group sharing the connector gets the same frequency, not only the group that
            // was passed in.
            foreach (var groupIdentifier in cachedModel.Groups)
            {
                _legacyFacade.SetFrequency(groupIdentifier.ProgrammingIndex, frequencyMHz);
            }
        }

        public double GetPulseWidth(GroupIdentifier groupId)
        {
            return _legacyFacade.GetPulseWidth(groupId.ProgrammingIndex);
        }

        public bool GetPulseWidthIsAutomatic(GroupIdentifier groupId)
        {
            var type = _legacyFacade.GetPulseWidthType(groupId.ProgrammingIndex);
            return type == LegacyFacadeEnums.PulseWidthType.Automatic;
        }

        public void SetPulseWidth(GroupIdentifier groupId, double pulseWidth, bool auto)
        {
            if (auto)
            {
                _legacyFacade.SetPulseWidthToAuto(groupId.ProgrammingIndex);
            }
            else
            {
                // Example: the width is automatic at 50 and 50 is requested as manual. With an
                // upper bound of 500, 51 is written first and then 50. With an upper bound of 50,
                // 49 is written first.
                var currentType = _legacyFacade.GetPulseWidthType(groupId.ProgrammingIndex);
                if (currentType == LegacyFacadeEnums.PulseWidthType.Automatic)
                {
                    var currentPulseWidth = _legacyFacade.GetPulseWidth(groupId.ProgrammingIndex);
                    if (Comparison.AreApproximatelyEqual(pulseWidth, currentPulseWidth))
                    {
                        _legacyFacade.SetPulseWidth(groupId.ProgrammingIndex, GetDummyValueAccordingToCaps(currentPulseWidth)); // this is necessary to set back from automatic / there "could" be copmplete cases in which this does not work
                    }
                }

                _legacyFacade.SetPulseWidth(groupId.ProgrammingIndex, pulseWidth);
            }
        }

        private double GetDummyValueAccordingToCaps(double currentValue)
        {
            // Steps up by 1 when that stays within the conventional pulse width upper bound, and
            // otherwise steps down by 1.
            return currentValue + 1.0 <= _caps.ConventionalCapabilities.PulseWidth.UpperBoundary ? currentValue + 1.0 : currentValue - 1.0;
        }

        public void SetConventionalPulserVoltage(int groupProgrammingIndex, double voltage)
        {
            uint firstDataLayerContextId, lastDataLayerContextId;
            // Only the first data-layer context of the group is programmed. The last context id is
            // fetched but not used.
            _adapter.BusinessGroupToDataLayerContextFirstAndLast(groupProgrammingIndex, out firstDataLayerContextId, out lastDataLayerContextId);
            SetConventionalConnectorVoltage(voltage, (ushort)firstDataLayerContextId);
        }

        public void SetPhasedArrayPulserVoltage(int groupProgrammingIndex, double voltage)
        {
            uint firstDataLayerContextId, lastDataLayerContextId;
            _adapter.BusinessGroupToDataLayerContextFirstAndLast(groupProgrammingIndex, out firstDataLayerContextId, out lastDataLayerContextId);
            SetPhasedArrayVoltage(voltage, (ushort)firstDataLayerContextId);
        }

        private void SetConventionalConnectorVoltage(double voltage, ushort firstDataLayerContextId)
        {
            var programmer = TryGetConventionalProgrammer(firstDataLayerContextId);
            var voltageCode = _caps.ConventionalCapabilities.PulserVoltages.FindVoltageCode(voltage);
            // The voltage code from the capabilities table is narrowed to a byte. When no
            // programmer is available, the voltage is skipped without an error.
            programmer?.SetConventionalVoltage((byte)voltageCode);
        }

        private void SetPhasedArrayVoltage(double voltage, ushort firstDataLayerContextId)
        {
            var programmer = TryGetPhasedArrayProgrammer(firstDataLayerContextId);
            var voltageCode = _caps.PhasedArrayCapabilities.PulserVoltages.FindVoltageCode(voltage);
            programmer?.SetPhasedArrayVoltage((byte)voltageCode);
        }

        private IConventionalProgramming TryGetConventionalProgrammer(ushort firstDataLayerContexId)
        {
            try
            {
                // The programmer is requested for a list holding the single first context id.
                return _ultrasoundDataProducer.Configuration.ConventionalConfig.GetProgrammer(new List<ushort> { firstDataLayerContexId });
            }
            catch (System.Runtime.InteropServices.SEHException) { } // for legacy reasons, this may be a valid condition
            return null;
        }

        private IPhasedArrayProgramming TryGetPhasedArrayProgrammer(ushort firstDataLayerContexId)
        {
            try
            {
                return _ultrasoundDataProducer.Configuration.PhasedArrayConfig.GetProgrammer(new List<ushort> { firstDataLayerContexId });
            }
            catch (System.Runtime.InteropServices.SEHException) { } // for legacy reasons, this may be a valid condition
            return null;
        }

        public uint GetConventionalPulserIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // The two fixed pulser identifiers are returned as their own index without consulting
            // the facade.
            if (probeAssemblyIdentifier.Identifier == ConnectorIdentifier.Pulser1) // legacy special case
                return ConnectorIdentifier.Pulser1;
            if (probeAssemblyIdentifier.Identifier == ConnectorIdentifier.Pulser2) // legacy special case
                return ConnectorIdentifier.Pulser2;
            return GetPulserIndexFromLegacy(probeAssemblyIdentifier);
        }

        private uint GetPulserIndexFromLegacy(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            GroupIdentifier primaryGroupIdentifier = null;
            // Takes the first group mapped to this connector in dictionary enumeration order. When
            // none is mapped, the pulser of programming index 0 is read instead.
            foreach (var pair in _groupToConnectorMap)
            {
                if (pair.Value == probeAssemblyIdentifier)
                {
                    primaryGroupIdentifier = pair.Key;
                    break;
                }
            }

            if (primaryGroupIdentifier == null)
            {
                return _legacyFacade.GetPulser(0);
            }

            return _legacyFacade.GetPulser(primaryGroupIdentifier.ProgrammingIndex);
        }

        public void SetConventionalPulserIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier, uint pulserIndex, bool isPulseEcho)
        {
            var cachedModel = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());

            // A new cache value is created only when the index changes, and in pulse-echo mode the
            // receiver index is replaced with the same value.
            if (cachedModel.ConventionalPulserIndex == null || cachedModel.ConventionalPulserIndex.Value != pulserIndex)
            {
                cachedModel.ConventionalPulserIndex = new ValueConfigured<uint>(pulserIndex);
                if (isPulseEcho)
                {
                    cachedModel.ConventionalReceiverIndex = new ValueConfigured<uint>(pulserIndex);
                }
            }

            cachedModel.IsPulseEcho = isPulseEcho;

            // Stops here when the value was already pushed, or when no group is attached to the
            // connector, leaving the value only in the cache.
            if (cachedModel.ConventionalPulserIndex.IsConfigured || cachedModel.Groups.Count == 0)
            {
                return;
            }

            var primaryGroupIdentifier = cachedModel.Groups.First();

            _legacyFacade.SetPulser(primaryGroupIdentifier.ProgrammingIndex, pulserIndex);
            if (isPulseEcho)
            {
                _legacyFacade.SetReceiver(primaryGroupIdentifier.ProgrammingIndex, pulserIndex);
            }

            // The facade is read back to confirm it accepted the index. On a mismatch the flag
            // below stays unset, so the next call with this value tries again.
            var actualPulserIndex = _legacyFacade.GetPulser(primaryGroupIdentifier.ProgrammingIndex);
            if (actualPulserIndex != pulserIndex)
            {
                throw new ArgumentException($"{nameof(pulserIndex)} contained an invalid value. Value in legacy is currently {actualPulserIndex} for group {primaryGroupIdentifier} ({probeAssemblyIdentifier})");
            }

            cachedModel.ConventionalPulserIndex.IsConfigured = true;
            if (isPulseEcho)
            {
                // lazy way to make sure that transmission receiver index is set if we won't receiver the same value
                if (cachedModel.ConventionalReceiverIndex == null)
                {
                    cachedModel.ConventionalReceiverIndex = new ValueConfigured<uint>(pulserIndex);
                }

                // In pulse-echo mode the receiver index is marked configured along with the pulser
                // index, because both were written to the facade above.
                cachedModel.ConventionalReceiverIndex.IsConfigured = true;
            }
        }
    }
}
