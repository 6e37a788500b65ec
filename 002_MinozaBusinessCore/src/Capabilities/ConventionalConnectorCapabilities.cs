/*
 * Describes what one conventional connector offers: its pulser voltages, frequency limits, element
 * index range and whether pitch-catch is possible. It is built either from a plain zero-based
 * channel number or from a phased-array connector's reported element quantity and mode. Channel
 * numbers start at zero while connector and element indexes start at one, and the two static
 * helpers turn a group's connector id back into a channel by subtracting one.
 */
using System;
using System.Collections.Generic;

using HALServiceGatewayBridge;

using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Capabilities
{
    public class ConventionalConnectorCapabilities
    {
        internal IReadOnlyList<double> AvailablePulserVoltages
        {
            get;
        }

        internal uint FirstElementIndex
        {
            get;
        }

        internal uint LastElementIndex
        {
            get;
        }

        internal bool IsPitchCatchAvailable
        {
            get;
        }

        internal uint DriverUtChannelId
        {
            get;
        }

        public FrequencyCapabilities FrequencyCapabilities
        {
            get;
        }
        internal bool AdjustToDeviceCapabilities { get; }

        /// <summary>
        /// Maps zero-based channel c to the one-element range c+1..c+1, so channel 0 gives element
        /// 1, and pitch-catch is always reported available. Only frequencyCapabilities is
        /// null-checked; the voltage list is stored as given.
        /// </summary>
        internal ConventionalConnectorCapabilities(IReadOnlyList<double> pulserVoltages, FrequencyCapabilities frequencyCapabilities, bool adjustToDeviceCapabilities, uint channel = 0)
        {
            DriverUtChannelId = channel;
            FirstElementIndex = channel + 1;
            LastElementIndex = channel + 1;
            AvailablePulserVoltages = pulserVoltages;
            IsPitchCatchAvailable = true;
            FrequencyCapabilities = frequencyCapabilities ?? throw new ArgumentNullException("frequencyCapabilities");
            AdjustToDeviceCapabilities = adjustToDeviceCapabilities;
        }

        /// <summary>
        /// The element range runs from 1 to the connector's element quantity, and pitch-catch is
        /// true only in PitchCatch mode; DriverUtChannelId keeps its default of 0.
        /// </summary>
        internal ConventionalConnectorCapabilities(IPhasedArrayConnectorCapability hsgPhasedArrayConnectorCapabilities, IReadOnlyList<double> pulserVoltages, FrequencyCapabilities frequencyCapabilities, bool adjustToDeviceCapabilities)
        {
            AdjustToDeviceCapabilities = adjustToDeviceCapabilities;
            FirstElementIndex = 1;
            LastElementIndex = (uint)hsgPhasedArrayConnectorCapabilities.GetElementQuantity();
            AvailablePulserVoltages = pulserVoltages;
            IsPitchCatchAvailable = hsgPhasedArrayConnectorCapabilities.GetMode() == PhasedArrayConnectorMode.PitchCatch;
            FrequencyCapabilities = frequencyCapabilities ?? throw new ArgumentNullException("frequencyCapabilities");
        }

        public static int GetChannelUTFromGroup(IPhasedArrayConventionalContextGroup group)
        {
            return GetChannelIdUTFromConnectorId(group.ProbeAssemblyIdentifier.Identifier);
        }

        /// <summary>
        /// Inverse of the channel + 1 numbering above: connector 1 gives channel 0, and connector 0
        /// gives -1.
        /// </summary>
        public static int GetChannelIdUTFromConnectorId(uint connectorId)
        {
            return (int)connectorId - 1;
        }
    }
}
