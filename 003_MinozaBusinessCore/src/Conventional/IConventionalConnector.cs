using System;
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// One conventional connector: its configured pulser and receiver probes and their settings.
    /// </summary>
    public interface IConventionalConnector : IDisposable
    {
        ConnectorIdentifier Identifier { get; }
        IObservableValue<IConventionalProbe> ConfiguredProbePulser { get; }
        /// <summary>
        /// The receiver probe is separate from the pulser probe, so pitch-catch can use two
        /// different probes.
        /// </summary>
        IObservableValue<IConventionalProbe> ConfiguredProbeReceiver { get; }

        IChoiceValue<double> PulserVoltage { get; }
        IChoiceValue<PulserPolarityType> PulserPolarity { get; }
        /// <summary>
        /// Pulser and receiver indexes are bounded values, so limits come with the value.
        /// </summary>
        IBoundedValue<uint> PulserIndex { get; }
        IBoundedValue<uint> ReceiverIndex { get; }
        IObservableValue<bool> CanPitchCatch { get; }
        /// <summary>
        /// Tells whether the receiver side can be configured for the current setup.
        /// </summary>
        IObservableValue<bool> CanConfigureReceiver { get; }
        IConventionalEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        void ConfigureProbe(IConventionalProbe probe);

        void ConfigureProbeReceiver(IConventionalProbe probe);

        /// <summary>
        /// Changes only the user-defined identifiers of the probe already configured.
        /// </summary>
        void SetConfiguredProbePulserUserDefinedIdentifiers(IConventionalProbe userPulserProbe);

        void SetConfiguredProbeReceiverUserDefinedIdentifiers(IConventionalProbe userReceiverProbe);

        /// <summary>
        /// Return if there is currently no probe configured on this connector
        /// </summary>
        bool HasNoProbe();

        /// <summary>
        /// Returns both the pulser and the receiver to their reset state.
        /// </summary>
        void ResetPulserAndReceiver();

        /// <summary>
        /// Normally, the pulser/receiver geometry is updated by an observable on the business property.
        /// This simply forces an update for all configured probe (and thus will update overlay).
        /// Mainly intended after a manual alignment after a saving.
        /// </summary>
        void NotifyProbeChanged();
    }
}
