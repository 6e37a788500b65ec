/*
 * Keeps phased-array context groups in step with connector element offsets. The constructor
 * subscribes one handler to the offset-changed event of each configurable connector, and Dispose
 * walks ConfigurableConnectors again to remove it. When a connector reports a change for a probe
 * assembly, each conventional phased-array group on that assembly gets its first pulsing and
 * receiving elements rewritten. Its beams are then recalculated and offset. Until Dispose runs,
 * the connectors keep referencing this service and keep calling its handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    internal sealed class PhasedArrayConnectorService : IDisposable
    {
        public PhasedArrayConnectorService(IConfigurablePhasedArrayTechnology technology, IContextGroupList contextGroups)
        {
            if (technology == null)
            {
                throw new ArgumentNullException(nameof(technology));
            }

            if (contextGroups == null)
            {
                throw new ArgumentNullException(nameof(contextGroups));
            }

            _phasedArrayTechnology = technology;
            _contextGroups = contextGroups;
            // Subscribing comes last, after both fields are assigned, because the handler reads
            // them.
            RegisterToConnectorsEvents();
        }

        public void Dispose()
        {
            UnregisterFromConnectorsEvents();
        }
        
        private void RegisterToConnectorsEvents()
        {
            // Only connectors in the collection at construction time are subscribed here.
            foreach (IPhasedArrayConnector connector in _phasedArrayTechnology.ConfigurableConnectors)
            {
                connector.ConfiguredElementOffsetChanged += OnPhasedArrayConfiguredElementOffsetChanged;
            }
        }

        private void UnregisterFromConnectorsEvents()
        {
            foreach (IPhasedArrayConnector connector in _phasedArrayTechnology.ConfigurableConnectors)
            {
                connector.ConfiguredElementOffsetChanged -= OnPhasedArrayConfiguredElementOffsetChanged;
            }
        }

        private void OnPhasedArrayConfiguredElementOffsetChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            _phasedArrayTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out IPhasedArrayProbeAssembly probeAssembly);
            foreach (IPhasedArrayConventionalContextGroup phasedArrayContextGroup in GetGroupsOnConnector(probeAssemblyIdentifier))
            {
                IConfigurablePhasedArrayBeamGenerationParameters beamGenerationParameters = (IConfigurablePhasedArrayBeamGenerationParameters)phasedArrayContextGroup.BeamGenerationParameters;
                // The stored offset is shifted up by one before it is set, so a pulser offset of
                // 15 sets first pulsing element 16.
                beamGenerationParameters.ScanElements.SetConnectorFirstPulsingElement(probeAssembly.PulserElementOffset.Value + 1);
                // Without a separately configured receiver, receiving starts at the pulser offset,
                // so both first elements end up equal.
                uint receiverElementOffset = probeAssembly.IsReceiverConfigured ? probeAssembly.ReceiverElementOffset.Value : probeAssembly.PulserElementOffset.Value;
                beamGenerationParameters.ScanElements.SetConnectorFirstReceivingElement(receiverElementOffset + 1);

                // Beams are recalculated before OffsetBeams, so the offsetter works on parameters
                // that already carry the new first elements.
                _phasedArrayTechnology.BeamGenerator.Calculate(beamGenerationParameters, true);
                _phasedArrayTechnology.BeamOffsetter.OffsetBeams(beamGenerationParameters, phasedArrayContextGroup);
            }
        }

        private IEnumerable<IPhasedArrayConventionalContextGroup> GetGroupsOnConnector(ProbeAssemblyIdentifier probeAssemblyId)
        {
            // The query is deferred, so the group list is filtered as the handler's loop
            // enumerates it.
            return _contextGroups.FilterByType<IPhasedArrayConventionalContextGroup>()
                .Where(g => IsGroupOnConnector(probeAssemblyId, g));
        }

        private static bool IsGroupOnConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, IContextGroup group)
        {
            return group.GroupTechnology == Technology.PhasedArrayUltrasound && group.ProbeAssemblyIdentifier == probeAssemblyIdentifier;
        }

        private readonly IConfigurablePhasedArrayTechnology _phasedArrayTechnology;
        private readonly IContextGroupList _contextGroups;
    }
}
