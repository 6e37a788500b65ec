/*
 * Describes an adapter by its model. The full adapter also lists its phased-array and conventional
 * connectors keyed by connector identifier, while the information interface carries only the
 * model.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayAdapterInformation
    {
        string Model { get; }
    }

    public interface IPhasedArrayAdapter : IDisposable
    {
        string Model { get; }

        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> PhasedArrayConnectors { get; }

        IReadOnlyDictionary<ConnectorIdentifier, IConventionalConnector> ConventionalConnectors { get; }
    }
}
