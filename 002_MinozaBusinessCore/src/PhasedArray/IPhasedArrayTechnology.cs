/*
 * Entry point to the phased-array technology: connectors by identifier, beam generation and its
 * parameter factories, time-corrected gain, pulser voltage, lookup of either kind of probe
 * assembly, merged B-scan window editors and probe positioning.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;
using ConventionalProbeAssembly = Minoza.BusinessCore.Conventional.IConventionalProbeAssembly;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayTechnology
    {
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> Connectors { get; }
        IBeamGenerator BeamGenerator { get; }
        IBeamGenerationParametersFactory DefaultBeamParametersFactory { get; }
        IContextGroupBeamGenerationParametersFactory GroupBeamParametersFactory { get; }
        ITimeCorrectedGain TimeCorrectedGain { get; }
        IPulserVoltage PulserVoltage { get; }
        /// <summary>
        /// The overloads differ only in the out parameter type, which selects a phased-array or a
        /// conventional assembly.
        /// </summary>
        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly);
        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out ConventionalProbeAssembly conventionalProbeAssembly);
        /// <summary>
        /// The editor is bound to the group selector and the playback command manager passed in.
        /// </summary>
        IMergedBScanWindowEditor CreateMergedBScanWindowEditor(IReadOnlyValueProperty<IGroup> groupSelector, IPlaybackCommandManager playbackCommandManager);

        /// <summary>
        /// receiver selects the receiver positioning rather than the pulser's.
        /// </summary>
        IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver);
    }
}
