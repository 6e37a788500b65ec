/*
 * Represents one phased-array connector and the probe assemblies on it. The assemblies are split
 * into phased-array and conventional kinds, and each kind is kept both as a list and as a
 * dictionary keyed by assembly identifier. The connector also carries pulser polarity, an
 * equipment builder factory, the supported probe configurations, an element offset change event
 * and detection of a connected probe.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Connector;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;
using ConventionalProbeAssembly = Minoza.BusinessCore.Conventional.IConventionalProbeAssembly;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayConnector
    {
        ConnectorIdentifier Identifier { get; }
        IChoiceValue<PulserPolarityType> PulserPolarity { get; }
        IPhasedArrayEquipmentBuilderFactory EquipmentBuilderFactory { get; }
        IReadOnlyList<IPhasedArrayProbeAssembly> PhasedArrayProbeAssemblies { get; }
        IReadOnlyList<ConventionalProbeAssembly> ConventionalProbeAssemblies { get; }
        IReadOnlyDictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly> PhasedArrayProbeAssembliesDictionary { get; }
        IReadOnlyDictionary<ProbeAssemblyIdentifier, ConventionalProbeAssembly> ConventionalProbeAssembliesDictionary { get; }
        IReadOnlyCollection<ProbeConfigurationType> SupportedProbeConfigurationTypes { get; }

        event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;

        /// <summary>
        /// The two TryGetProbeAssembly overloads differ only in the type of the out parameter, so
        /// the declared type of the caller's out variable picks the kind.
        /// </summary>
        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly probeAssembly);

        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out ConventionalProbeAssembly probeAssembly);

        /// <summary>
        /// Get variants sit beside the Try variants for callers that expect the assembly to exist.
        /// </summary>
        ConventionalProbeAssembly GetConventionalProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        IPhasedArrayProbeAssembly GetPhasedArrayProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        bool TryDetectConnectedProbe(out ConnectedProbeInfos connectedProbeInfos);
    }
}
