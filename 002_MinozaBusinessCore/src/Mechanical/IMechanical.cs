/*
 * Mechanical side of the setup. It exposes the digital input configurations and their command
 * factory. For each probe assembly it gives access to positioning and to the phased-array or
 * conventional assembly, and it can copy or reset positioning.
 */
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;
using Conventional = Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Mechanical
{
    public interface IMechanical
    {
        IReadOnlyList<IDigitalInputConfig> DigitalInputs { get; }
        IDigitalInputCommandFactory DigitalInputFactory { get; }

        /// <summary>
        /// ofReceiver selects the receiver side rather than the pulser side.
        /// </summary>
        bool TryGetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool ofReceiver, out IProbePositioning positioning);

        IPhasedArrayProbeAssembly GetPhasedArrayProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        Conventional.IConventionalProbeAssembly GetConventionalProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Copies positioning from the first identifier to the second.
        /// </summary>
        void CloneProbePositioning(ProbeAssemblyIdentifier from, ProbeAssemblyIdentifier to);

        void ResetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier);
    }
}
