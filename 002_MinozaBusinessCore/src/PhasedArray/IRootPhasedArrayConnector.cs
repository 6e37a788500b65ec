/*
 * Describes the root of a phased array channel, which groups phased array and conventional child
 * connectors and offers each set both as a read-only list and as a dictionary keyed by connector
 * identifier. It also exposes the pulser polarity, an equipment builder factory, the supported
 * probe configurations and an event raised when configured element offsets change.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    #region Using Directives

    using System.Collections.Concurrent;
    using System.Collections.Generic;


    using Minoza.Model.Probe;

    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.Connector;
    using Minoza.BusinessCore.Conventional;
    using Setup;

    using Minoza.BusinessCore.Pipeline.Configuration;
    using Model.UltrasoundTechnology;

    #endregion
    /// <summary>
    /// Represents the root of a phased array channel.
    /// </summary>
    public interface IRootPhasedArrayConnector : IConnector
    {
        #region Events
        event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;
        #endregion

        #region Properties

        IChoiceValue<PulserPolarityType> PulserPolarity { get; }
        IPhasedArrayEquipmentBuilderFactory EquipmentBuilderFactory { get; }
        IReadOnlyList<IPhasedArrayConnector> PhasedArrayConnectors { get; }
        IReadOnlyList<IConventionalConnector> ConventionalConnectors { get; }
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> PhasedArrayConnectorsDictionary { get; }
        IReadOnlyDictionary<ConnectorIdentifier, IConventionalConnector> ConventionalConnectorsDictionary { get; }
        IReadOnlyCollection<ProbeConfigurationType> SupportedProbeConfigurationTypes { get; }
        #endregion

        #region Methods
        /// <summary>
        /// The two overloads differ only in the type of the out parameter, so C# picks one from the
        /// declared type of the variable the caller passes; for example, an IConventionalConnector
        /// variable selects the conventional lookup.
        /// </summary>
        bool TryGetConnector(ConnectorIdentifier identifier, out IPhasedArrayConnector connector);

        bool TryGetConnector(ConnectorIdentifier identifier, out IConventionalConnector connector);

        IConventionalConnector GetConventionalConnector(ConnectorIdentifier connectorIdentifier);
        #endregion
    }
}
