/*
 * Represents a phased-array connector with its channel and element counts and separate bounded
 * element offsets for pulsing and receiving. It also offers pulser voltage and polarity choices
 * and observable configured probe and adapter values. Probes are set through ConfigureProbe and
 * cleared with RemoveProbe.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayConnector : IDisposable
    {
        ConnectorIdentifier Identifier { get; }

        IBoundedValue<uint> ElementOffset { get; }

        IBoundedValue<uint> ReceiverElementOffset { get; }

        int ChannelQuantity { get; }

        int ElementQuantity { get; }

        /// <summary>
        /// Unlike the fixed ElementQuantity, this maximum is observable, so listeners can follow
        /// its changes.
        /// </summary>
        IObservableValue<int> MaximumUsableElementQuantity { get; }

        IObservableValue<bool> PulseSafety { get; }

        IChoiceValue<double> PulserVoltage { get; }

        IChoiceValue<PulserPolarityType> PulserPolarity { get; }

        IPhasedArrayEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        IObservableValue<IPhasedArrayProbe> ConfiguredProbe { get; }

        void ConfigureProbe(IPhasedArrayProbe probe);

        void RemoveProbe();

        void SetConfiguredProbeUserDefinedIdentifiers(IPhasedArrayProbe userProbe);

        IObservableValue<IPhasedArrayAdapter> ConfiguredAdapter { get; }

        IReadOnlyCollection<ProbeConfigurationType> SupportedProbeConfigurationTypes { get; }

        void FallBackToDefaultVoltage();

        void ResetElementOffset();

    }
}
