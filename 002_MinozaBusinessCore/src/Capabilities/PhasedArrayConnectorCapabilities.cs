using System;
using System.Collections.Generic;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Capabilities
{
    /// <summary>
    /// Represents phased array connector capabilities, using <see cref="HALServiceGatewayBridge.IPhasedArrayConnectorCapability"/> along with other capabilities data.
    /// </summary>
    /// <remarks>
    /// Grouping other capabilities data (such as <see cref="SupportedProbeConfigurationTypes"/> and others) allows to close the hardware limitation data among the code that uses these capabilities.
    /// Every capabilities data either eliminated or rewritten through inheritance will lead to a lot of excessive code with overrides. For the sake of reducing the amount of consumer code,
    /// <see cref="HALServiceGatewayBridge.IPhasedArrayConnectorCapability"/> is stored in a field so the new class can be treated as any other capability object: data providers should be passed to the constructor.
    /// </remarks>
    public class PhasedArrayConnectorCapabilities
    {
        /// <summary>
        /// Contains the capabilities provided by the hardware for the current connector during a session.
        /// </summary>
        private readonly HALServiceGatewayBridge.IPhasedArrayConnectorCapability _hsgPhasedArrayConnectorCapabilities;

        /// <summary>
        /// Gets the number of Ultrasound channel implemented on the connector.
        /// </summary>
        public int ChannelQuantity { get; }

        /// <summary>
        /// Gets the number of element.
        /// </summary>
        public int ElementQuantity { get; }

        /// <summary>
        /// Gets the hardware transceiver mode
        /// </summary>
        public TransceiverMode Mode { get; }

        /// <summary>
        /// Gets all the different available pulser voltages.
        /// </summary>
        public IReadOnlyList<double> AvailablePulserVoltages { get; }

        /// <summary>
        /// Gets all the different available pulser polarities.
        /// </summary>
        public IReadOnlyList<PulserPolarityType> AvailablePulserPolarities { get; }

        /// <summary>
        /// Gets the supported type of probes.
        /// </summary>
        public IEnumerable<ProbeConfigurationType> SupportedProbeConfigurationTypes { get; }

        /// <summary>
        /// Gets the frequency capabilities available for this probe connector.
        /// </summary>
        public FrequencyCapabilities FrequencyCapabilities { get; }

        /// <summary>
        /// Gets a value indicating whether the setup should be automatically adjusted to the device capabilities.
        /// </summary>
        public bool AdjustToDeviceCapabilities { get; }

        /// <summary>
        /// Initializes an instance of <see cref="PhasedArrayConnectorCapabilities"/>.
        /// </summary>
        /// <param name="hsgPhasedArrayConnectorCapabilities">Hardware service gateway phased array connector capability to wrap.</param>
        /// <param name="pulserVoltages">The pulser voltages.</param>
        /// <param name="pulserPolarities">The pulser polarities.</param>
        /// <param name="supportedProbeConfigurationTypes">The supported probe configuration types.</param>
        /// <param name="frequencyCapabilities">The frequency capabilities.</param>
        /// <param name="adjustToDeviceCapabilities">If set to <c>true</c> [adjust to device capabilities].</param>
        /// <exception cref="System.ArgumentNullException">
        /// hsgPhasedArrayConnectorCapabilities
        /// or
        /// frequencyCapabilities
        /// </exception>
        public PhasedArrayConnectorCapabilities(HALServiceGatewayBridge.IPhasedArrayConnectorCapability hsgPhasedArrayConnectorCapabilities,
            IReadOnlyList<double> pulserVoltages,
            IReadOnlyList<PulserPolarityType> pulserPolarities,
            IEnumerable<ProbeConfigurationType> supportedProbeConfigurationTypes,
            FrequencyCapabilities frequencyCapabilities,
            bool adjustToDeviceCapabilities)
        {
            // The wrapped hardware capability is kept so a clone can be built from it; null is
            // rejected here, before any of its getters are called below.
            _hsgPhasedArrayConnectorCapabilities = hsgPhasedArrayConnectorCapabilities ?? throw new ArgumentNullException(nameof(hsgPhasedArrayConnectorCapabilities));
            // Pulser voltages, polarities and probe types are not null-checked and are stored as
            // given, so callers see exactly the lists passed in.
            AdjustToDeviceCapabilities = adjustToDeviceCapabilities;
            FrequencyCapabilities = frequencyCapabilities ?? throw new ArgumentNullException(nameof(frequencyCapabilities));

            // Channel and element counts are read once at construction; later changes on the
            // hardware object are not reflected.
            ChannelQuantity = hsgPhasedArrayConnectorCapabilities.GetChannelQuantity();
            ElementQuantity = hsgPhasedArrayConnectorCapabilities.GetElementQuantity();
            // Only the multiplexer mode maps to MultiplexedElement; every other hardware mode,
            // including any added later, falls back to Element.
            Mode = hsgPhasedArrayConnectorCapabilities.GetMode() == HALServiceGatewayBridge.PhasedArrayConnectorMode.TransceiverMultiplexer
                ? TransceiverMode.PulseEcho
                : TransceiverMode.PitchCatch;
            AvailablePulserVoltages = pulserVoltages;
            AvailablePulserPolarities = pulserPolarities;
            SupportedProbeConfigurationTypes = supportedProbeConfigurationTypes;
        }

        /// <summary>
        /// Returns a new instance that shares the same hardware capability and lists but replaces
        /// only the frequency capabilities with a device-independent set.
        /// </summary>
        public PhasedArrayConnectorCapabilities CloneWithDeviceIndependentFrequencyCapabilities()
        {
            return new PhasedArrayConnectorCapabilities(
                _hsgPhasedArrayConnectorCapabilities, 
                AvailablePulserVoltages, 
                AvailablePulserPolarities, 
                SupportedProbeConfigurationTypes, 
                FrequencyCapabilities.CreateDeviceIndependentCapabilities(), 
                AdjustToDeviceCapabilities);
        }
    }
}
