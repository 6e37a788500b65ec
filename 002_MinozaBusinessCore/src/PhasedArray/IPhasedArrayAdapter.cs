using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Exposes the phased-array and conventional connector views. It must be disposed.
    /// </summary>
    public interface IPhasedArrayAdapter : IDisposable
    {
        /// <summary>
        /// This dictionary contains all the connectors that can be configured with a Phased Array probe.
        /// Its content must remain strictly identical to the content of <see cref="PhasedArrayFeatures.PhasedArrayConnectorIds"/>.
        /// </summary>
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> PhasedArrayConnectors { get; }

        /// <summary>
        /// This dictionary contains all the connectors that can be configured with a conventional probe.
        /// It must contain all the connectors in <see cref="HardwareConfiguration.ConnectorIdentifiers"/>.
        /// </summary>
        IReadOnlyDictionary<ConnectorIdentifier, IConventionalConnector> ConventionalConnectors { get; }
    }
}
