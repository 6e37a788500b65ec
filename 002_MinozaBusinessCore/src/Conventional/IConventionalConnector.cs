using BaseUtil.Net.Value;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Conventional Equipment (aka. Minoza Probe Connector, Physical Connector) as seen from data producing and data consuming clients.
    /// Clients should use this interface as opposed to the data programming interface which is intended only for the phased array builder part of the code.
    /// </summary>
    public interface IConventionalConnector: Minoza.Model.UltrasoundTechnology.IConnector
    {
        /// <summary>
        /// Gets the identifier of this connector.
        /// </summary>
        Minoza.Model.UltrasoundTechnology.ConnectorIdentifier Identifier { get; }

        /// <summary>
        /// Gets the probe configured for the pulser side.
        /// </summary>
        /// <remarks>Client must not mutate the object's state.</remarks>
        IObservableValue<IConventionalProbe> ConfiguredProbePulser { get; }

        /// <summary>
        /// Gets the probe configured for the receiver side.
        /// </summary>
        /// <remarks>Client must not mutate the object's state.</remarks>
        IObservableValue<IConventionalProbe> ConfiguredProbeReceiver { get; }

        /// <summary>
        /// Gets the probe positioning for the pulser side.
        /// </summary>
        IProbePositioning ProbePositioningPulser { get; }

        /// <summary>
        /// Gets the probe positioning for the receiver side.
        /// </summary>
        IProbePositioning ProbePositioningReceiver { get; }

        /// <summary>
        /// Pulser polarity.
        /// </summary>
        IChoiceValue<PulserPolarityType> PulserPolarity { get; }

        /// <summary>
        /// Index of the pulsing aperture along this physical probe connector as per requested by the pulser.
        /// </summary>
        /// <remarks>Should be read-only for conventional UT.</remarks>
        IBoundedValue<uint> PulserIndex { get; }

        /// <summary>
        /// Index of the receiving aperture along this physical probe connector as requested (not read from hardware).
        /// </summary>
        IBoundedValue<uint> ReceiverIndex { get; }

        /// <summary>
        /// Whether the receiver can be configured.
        /// </summary>
        IObservableValue<bool> CanConfigureReceiver { get; }

        /// <summary>
        /// Gets a reference to the probe configuration builder factory associated with this instance.
        /// </summary>
        IConventionalEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        /// <summary>
        /// Sets the probe on the pulser connector and adjusts the groups accordingly.
        /// </summary>
        /// <param name="probe">
        /// Conventional probe characteristics to set.
        /// If <see langword="null" />, the connector will be left unconfigured.
        /// </param>
        /// <remarks>
        /// Temporary solution until a new group construction mechanism is put in place.
        /// </remarks>
        /// <exception cref="System.ArgumentException">If <paramref name="probe" /> is invalid.</exception>
        void ConfigureProbe(IConventionalProbe probe);

        /// <summary>
        /// Sets the probe on the receiver connector and adjusts the groups accordingly.
        /// </summary>
        /// <param name="probe">
        /// Conventional probe characteristics to set.
        /// If <see langword="null" />, the connector will be left unconfigured.
        /// </param>
        /// <remarks>
        /// Temporary solution until a new group construction mechanism is put in place.
        /// </remarks>
        /// <exception cref="System.ArgumentException">If <paramref name="probe" /> is invalid.</exception>
        void ConfigureProbeReceiver(IConventionalProbe probe);

        /// <summary>
        /// Sets only the Pulser sub-object of the currently configured and specified probe's Pulser and Wedge's User-Defined Identifier.
        /// </summary>
        /// <param name="userPulserProbe">Conventional probe with new User-Defined Identifier set into Pulser sub-object</param>
        void SetConfiguredProbePulserUserDefinedIdentifiers(IConventionalProbe userPulserProbe);

        /// <summary>
        /// Sets only the Receiver sub-object of the currently configured and specified probe's Pulser and Wedge's User-Defined Identifier.
        /// </summary>
        /// <param name="userReceiverProbe">Conventional probe with new User-Defined Identifier set into Receiver sub-object</param>
        void SetConfiguredProbeReceiverUserDefinedIdentifiers(IConventionalProbe userReceiverProbe);

        /// <summary>
        /// Whether this connector has no conventional probe configured on either the pulser or the receiver side.
        /// </summary>
        bool HasNoProbe();

        /// <summary>
        /// Resets pulser's and receiver's index to their default values according to the connector's capabilities.
        /// </summary>
        void ResetPulserAndReceiver();

        /// <summary>
        /// Notifies to the connector that the probe changed.
        /// Will not be required anymore once the refactoring of conventional simulation and hardware are done.
        /// </summary>
        void NotifyProbeChanged();
    }
}
