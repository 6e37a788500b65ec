/*
 * A probe assembly on a phased-array connector. It holds the configured pulser and receiver probes
 * as observable values, their positionings, the assembly parameters, bounded pulser and receiver
 * element offsets, and pulser polarity. Probes are configured as pulser only or as pulser and
 * receiver, and RemoveProbes clears them. The assembly is disposable.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Connector;
using IProbeAssembly = Minoza.BusinessCore.Connector.IProbeAssembly;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayProbeAssembly : IProbeAssembly, IDisposable
    {
        event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;

        IBoundedValue<uint> PulserElementOffset { get; }
        IBoundedValue<uint> ReceiverElementOffset { get; }

        int MaximumChannelQuantity { get; }
        int MaximumElementQuantity { get; }

        bool IsReceiverConfigured { get; }

        IChoiceValue<PulserPolarityType> PulserPolarity { get; }

        IPhasedArrayEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        IObservableValue<IPhasedArrayProbe> ConfiguredProbePulser { get; }
        IObservableValue<IPhasedArrayProbe> ConfiguredProbeReceiver { get; }

        IProbePositioning ProbePositioningPulser { get; }
        IProbePositioning ProbePositioningReceiver { get; }

        IProbeAssemblyParameters ProbeAssemblyParameters { get; }

        void ConfigurePulserOnly(IPhasedArrayProbe probe);
        void ConfigurePulserAndReceiver(IPhasedArrayProbe probe);
        void RemoveProbes();

        /// <summary>
        /// isPulserProbe chooses whether the pulser or the receiver probe receives the user-defined
        /// identifiers.
        /// </summary>
        void SetConfiguredProbeUserDefinedIdentifiers(IPhasedArrayProbe userProbe, bool isPulserProbe);

        void ResetElementOffset();

        /// <summary>
        /// Takes the last used element, which the element offset limits are updated against.
        /// </summary>
        void UpdateElementOffsetLimits(int lastUsedElement);
    }
}
