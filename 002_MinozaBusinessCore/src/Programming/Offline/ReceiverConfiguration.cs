/*
 * Stores and reads the conventional receiver index per probe assembly in the shared
 * CachedConfiguration, creating the connector entry on first write.
 */
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Offline
{
    class ReceiverConfiguration : IDataLayerReceiverConfiguration
    {
        private readonly CachedConfiguration _cachedConfiguration;

        public ReceiverConfiguration(CachedConfiguration configuration)
        {
            _cachedConfiguration = configuration;
        }

        public void SetReceiverIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier, uint receiverIndex)
        {
            // Assigning the raw index creates a new wrapper, so IsConfigured on the stored value
            // is false.
            _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector()).ConventionalReceiverIndex = receiverIndex;
        }

        public uint GetReceiverIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            uint receiverIndex = _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.ConventionalReceiverIndex ?? 0;
            // Identifiers 1 and 2 return themselves and ignore the cached index, mirroring
            // GetConventionalPulserIndex; others get the cached value, or 0 when none is stored.
            if (probeAssemblyIdentifier.Identifier == 1u ||
                probeAssemblyIdentifier.Identifier == 2u)
            {
                return probeAssemblyIdentifier.Identifier;
            }
            else
            {
                return receiverIndex;
            }
        }
    }

}
