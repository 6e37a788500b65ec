using System.Collections.Generic;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Conventional technology interface
    /// </summary>
    public interface IConventionalTechnology
    {
        /// <summary>
        /// Available probe connectors
        /// </summary>
        IReadOnlyDictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly> ProbeAssemblies { get; }

        /// <summary>
        /// Applied factory to create beam formation parameters
        /// </summary>
        IBeamGenerationParametersFactory DefaultBeamParametersFactory { get; }

        /// <summary>
        /// Factory to create beam formation parameters
        /// </summary>
        IContextGroupBeamGenerationParametersFactory GroupBeamParametersFactory { get; }

        /// <summary>
        /// Gets the time correction.
        /// </summary>
        ITimeCorrectedGain TimeCorrectedGain { get; }

        /// <summary>
        /// Actual pulser voltage
        /// </summary>
        IPulserVoltage PulserVoltage { get; }

        /// <summary>
        /// Acquisition context groups
        /// </summary>
        IContextGroupList ContextGroups { get; }
        
        /// <summary>
        /// Get probe connection for the provided connection type
        /// </summary>
        /// <param name="identifier">Connection type</param>
        /// <param name="conventionalProbeAssembly">Associated conventional connection</param>
        bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly conventionalProbeAssembly);
        
        /// <summary>
        /// Return probe positioning for selected connector
        /// </summary>
        /// <param name="probeAssemblyIdentifier"> Probe assembly to get positioning from </param>
        /// <param name="receiver">if <c>true</c>, returns receiver probe positioning, if false, returns pulser probe positioning</param>
        IProbePositioning GetProbePositioning (ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver);
    }
}
