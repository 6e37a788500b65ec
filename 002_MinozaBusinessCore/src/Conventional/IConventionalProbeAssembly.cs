using BaseUtil.Net.Value;
using Minoza.BusinessCore.Connector;
using IProbeAssembly = Minoza.BusinessCore.Connector.IProbeAssembly;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional probe assembly consisting of one
    /// pulser probe and optional receiver probe.
    /// </summary>
    public interface IConventionalProbeAssembly: IProbeAssembly
    {
        /// <summary>
        /// Configured probe pulser
        /// </summary>
        IObservableValue<IConventionalProbe> ConfiguredProbePulser { get; }

        /// <summary>
        /// Configured probe receiver
        /// </summary>
        IObservableValue<IConventionalProbe> ConfiguredProbeReceiver { get; }

        /// <summary>
        /// Pulser position
        /// </summary>
        IProbePositioning ProbePositioningPulser { get; }

        /// <summary>
        /// Receiver position, may be null if no receiver
        /// </summary>
        IProbePositioning ProbePositioningReceiver { get; }

        /// <summary>
        /// Parameters common to rest of the assembly
        /// </summary>
        IConventionalProbeAssemblyParameters ProbeAssemblyParameters { get; }

        /// <summary>
        /// Pulser polarity
        /// </summary>
        IChoiceValue<PulserPolarityType> PulserPolarity { get; }

        /// <summary>
        /// Pulser connector
        /// </summary>
        IBoundedValue<uint> PulserIndex { get; }

        /// <summary>
        /// Ultrasound reception connector
        /// </summary>
        IBoundedValue<uint> ReceiverIndex { get; }

        /// <summary>
        /// Returns <c>true</c> if hardware supports an ultrasound reception connector.
        /// </summary>
        IObservableValue<bool> CanConfigureReceiver { get; }

        /// <summary>
        /// Builders factory
        /// </summary>
        IConventionalEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        /// <summary>
        /// Configures assembly pulser equipment
        /// </summary>
        void ConfigureProbe(IConventionalProbe probe);

        /// <summary>
        /// Configures assembly receiver equipment. If null: remove receiver probe
        /// </summary>
        void ConfigureProbeReceiver(IConventionalProbe probe);

        /// <summary>
        /// Sets the user defined identifiers of the pulser probe instance.
        /// </summary>
        void SetConfiguredProbePulserUserDefinedIdentifiers(IConventionalProbe userPulserProbe);
        
        /// <summary>
        /// Sets the user defined identifiers of the receiver probe instance.
        /// </summary>
        void SetConfiguredProbeReceiverUserDefinedIdentifiers(IConventionalProbe userReceiverProbe);

        /// <summary>
        /// Checks if any probe is configured
        /// </summary>
        bool HasNoProbe();

        /// <summary>
        /// Removes user configuration for pulser and receiver
        /// </summary>
        void ResetPulserAndReceiver();

        /// <summary>
        /// Indicates changes that impact parameters that depend on the overall probes configuration.
        /// </summary>
        void NotifyProbeChanged();
    }
}
