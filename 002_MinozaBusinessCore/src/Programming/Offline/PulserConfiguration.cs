/*
 * Serves pulser settings without an instrument by reading and writing the shared
 * CachedConfiguration. Frequency is stored in hertz on the connector's phased array or
 * conventional pulser probe and exposed in megahertz. The group is resolved first, then the
 * connector through the group's ProbeAssemblyIdentifier, with the phased array pulser taking
 * precedence. Pulse width lives on the group itself, and voltage setters do nothing here.
 */
using System;
using System.Text;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Utils;
using BaseUtil.Net.Unit;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.BusinessCore.Programming.Offline
{
    class PulserConfiguration : IDataLayerPulserConfiguration
    {
        private readonly CachedConfiguration _cachedConfiguration;

        public PulserConfiguration(CachedConfiguration configuration)
        {
            _cachedConfiguration = configuration;
        }

        public double GetPulserFrequency(GroupIdentifier groupId)
        {
            var group = _cachedConfiguration.GetGroupOrNull(groupId);
            if (group == null)
            {
                // Unknown groups report 1 MHz rather than failing.
                return 1;
            }
 
            var connector = _cachedConfiguration.Connectors.GetOrDefault(group.ProbeAssemblyIdentifier);
            // The phased array pulser is checked first, so when both pulser kinds are set the
            // conventional one is ignored.
            if (connector?.PhasedArrayPulser != null)
            {
                var inspectionFrequencyMHz = UnitUtils.Convert(connector.PhasedArrayPulser.Value.Pulser.InspectionFrequency, UnitType.Hertz, UnitType.Megahertz);
                return inspectionFrequencyMHz;
            }

            if (connector?.ConventionalPulser != null)
            {
                var inspectionFrequencyMHz = UnitUtils.Convert(connector.ConventionalPulser.Value.Pulser.InspectionFrequency, UnitType.Hertz, UnitType.Megahertz);
                return inspectionFrequencyMHz;
            }

            // A group with no connector, or a connector with no pulser, also reports 1 MHz.
            return 1;
        }

        public void SetPulserFrequency(GroupIdentifier groupId, double frequencyMHz)
        {
            // Unlike the getter, this uses GetGroup, which throws for an unknown id whenever any
            // group exists; with no connector or no pulser, nothing is stored.
            var probeAssemblyIdentifier = _cachedConfiguration.GetGroup(groupId).ProbeAssemblyIdentifier;
            var connector = _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier);
            if (connector?.PhasedArrayPulser != null)
            {
                connector.PhasedArrayPulser.Value.Pulser.InspectionFrequency = UnitUtils.Convert(frequencyMHz, UnitType.Megahertz, UnitType.Hertz);
            }
            else if (connector?.ConventionalPulser != null)
            {
                connector.ConventionalPulser.Value.Pulser.InspectionFrequency = UnitUtils.Convert(frequencyMHz, UnitType.Megahertz, UnitType.Hertz);
            }
        }

        public double GetPulseWidth(GroupIdentifier groupId)
        {
            // Pulse width and its automatic flag are stored on the group, not the connector.
            return _cachedConfiguration.GetGroup(groupId).PulseWidth;
        }

        public bool GetPulseWidthIsAutomatic(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).IsPulseWidthAuto;
        }

        public void SetPulseWidth(GroupIdentifier groupId, double pulseWidth, bool auto)
        {
            _cachedConfiguration.GetGroup(groupId).PulseWidth = pulseWidth;
            _cachedConfiguration.GetGroup(groupId).IsPulseWidthAuto = auto;
        }
        public void SetConventionalPulserVoltage(int groupProgrammingIndex, double voltage)
        {
            // not needed in offline
        }
        public void SetPhasedArrayPulserVoltage(int groupProgrammingIndex, double voltage)
        {
            // not needed in offline
        }

        public uint GetConventionalPulserIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Identifiers 1 and 2 return themselves as the pulser index, whatever the cache holds.
            if (probeAssemblyIdentifier.Identifier == 2u || probeAssemblyIdentifier.Identifier == 1u)
            {
                return probeAssemblyIdentifier.Identifier;
            }
            else
            {
                var cachedConnector = _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier);
                // Any other identifier reads the cached index; it falls back to 0 when there is no
                // connector or no index was stored.
                return cachedConnector?.ConventionalPulserIndex ?? 0;
            }
        }

        public void SetConventionalPulserIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier, uint pulserIndex, bool isPulseEcho)
        {
            // GetOrAdd creates the connector on first use, so setting an index also registers the
            // probe assembly in the cache.
            _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector()).ConventionalPulserIndex = pulserIndex;
            if (isPulseEcho)
            {
                // In pulse-echo mode the same element fires and receives, so the receiver index is
                // set to the pulser index.
                _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector()).ConventionalReceiverIndex = pulserIndex;
            }
        }
    }
}
