/*
 * Reads and sets the conventional receiver index per connector through the shared connector cache
 * and the legacy facade. A new index is cached, written to the connector's first group, read back,
 * and marked configured. Later identical calls then stop at the cache.
 */
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Online
{
    using System;
    using System.Linq;

    using LegacyFacadeCLI;

    using Cache;

    internal class ReceiverConfiguration : IDataLayerReceiverConfiguration
    {
        private readonly ILegacyFacade _legacyFacade;
        private readonly CachedConfiguration _cachedConfiguration;

        public ReceiverConfiguration(ILegacyFacade legacyFacade, CachedConfiguration cachedConfiguration)
        {
            _legacyFacade = legacyFacade;
            _cachedConfiguration = cachedConfiguration;
        }
        
        public bool CanFastCopyFrom(IDataLayerReceiverConfiguration source)
        {
            // no copy at this time as we pass on it all
            return source is ReceiverConfiguration;
        }

        public void FastCopyFrom(IDataLayerReceiverConfiguration source)
        {
            // no copy at this time as we pass on it all
        }

        public uint GetReceiverIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // The two fixed pulser connectors report their own identifier as the receiver index.
            if (probeAssemblyIdentifier.Identifier == ConnectorIdentifier.Pulser1 ||
                probeAssemblyIdentifier.Identifier == ConnectorIdentifier.Pulser2) // this is a legacy special case
                return probeAssemblyIdentifier.Identifier; 

            var cachedModel = _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier);

            // Falls back to 0 when the connector has no cache entry or no receiver index is
            // cached.
            return cachedModel?.ConventionalReceiverIndex ?? 0;
        }

        public void SetReceiverIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier, uint receiverIndex)
        {
            var cachedModel = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());

            // A new cache value is created only when the index differs from the cached one.
            if (cachedModel.ConventionalReceiverIndex == null || cachedModel.ConventionalReceiverIndex.Value != receiverIndex)
            {
                cachedModel.ConventionalReceiverIndex = new ValueConfigured<uint>(receiverIndex);
            }

            // A value already confirmed, or a connector with no groups, is not sent to the facade.
            if (cachedModel.ConventionalReceiverIndex.IsConfigured || cachedModel.Groups.Count == 0)
            {
                return;
            }

            var primaryGroupIdentifier = cachedModel.Groups.First();
            _legacyFacade.SetReceiver(primaryGroupIdentifier.ProgrammingIndex, receiverIndex);

            // The read-back catches values the facade did not accept. On a mismatch the configured
            // flag stays unset, so a later identical call retries.
            var actualReceiverIndex = _legacyFacade.GetReceiver(primaryGroupIdentifier.ProgrammingIndex);
            if (actualReceiverIndex != receiverIndex)
            {
                throw new ArgumentException($"{nameof(receiverIndex)} contained an invalid value. Value in legacy is currently {actualReceiverIndex} for group {primaryGroupIdentifier} ({probeAssemblyIdentifier})");
            }

            cachedModel.ConventionalReceiverIndex.IsConfigured = true;
        }
    }
}
