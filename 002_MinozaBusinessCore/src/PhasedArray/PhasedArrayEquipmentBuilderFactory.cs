/*
 * Produces phased array probe and contact probe builders that all start from one set of connector
 * capabilities, and pairs them with a conventional equipment builder factory. Instances come only
 * from the static Create, CreateDefault and CreateCopy methods. The explicit interface members
 * forward to the public methods, which return the concrete builder types.
 */
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    internal class PhasedArrayEquipmentBuilderFactory : IPhasedArrayEquipmentBuilderFactory
    {
        /// <summary>
        /// Must not be null, or the constructor throws. Every builder made here receives these
        /// capabilities or a clone of them.
        /// </summary>
        private readonly PhasedArrayConnectorCapabilities _connectorCapabilities;

        public IConventionalEquipmentBuilderFactory ConventionalEquipmentBuilderFactory { get; }

        private PhasedArrayEquipmentBuilderFactory(IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory, PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            _connectorCapabilities = connectorCapabilities ?? throw new ArgumentNullException("connectorCapabilities");
            ConventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;
        }

        public static PhasedArrayEquipmentBuilderFactory Create(Mechanical.Mechanical mechanical, IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory, PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            return new PhasedArrayEquipmentBuilderFactory(conventionalEquipmentBuilderFactory, connectorCapabilities);
        }

        public static PhasedArrayEquipmentBuilderFactory CreateDefault(PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            // The conventional factory is built from the frequency capabilities of the same
            // capabilities object, so both factories start from one source.
            return new PhasedArrayEquipmentBuilderFactory(Conventional.ConventionalEquipmentBuilderFactory.CreateDefault(connectorCapabilities.FrequencyCapabilities), connectorCapabilities);
        }

        public static PhasedArrayEquipmentBuilderFactory CreateCopy(IPhasedArrayEquipmentBuilderFactory other)
        {
            // A null argument also fails this type test and ends in the InvalidOperationException.
            // The copy gets its own conventional factory from
            // ConventionalEquipmentBuilderFactory.CreateCopy, but it shares the capabilities
            // reference with the original.
            if (other is PhasedArrayEquipmentBuilderFactory otherImpl)
            {
                return new PhasedArrayEquipmentBuilderFactory(Conventional.ConventionalEquipmentBuilderFactory.CreateCopy(otherImpl.ConventionalEquipmentBuilderFactory), otherImpl._connectorCapabilities);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        public PhasedArrayContactProbeBuilder CreateContactProbeBuilder()
        {
            return PhasedArrayContactProbeBuilder.Create(_connectorCapabilities);
        }

        IPhasedArrayContactProbeBuilder IPhasedArrayEquipmentBuilderFactory.CreateContactProbeBuilder()
        {
            return CreateContactProbeBuilder();
        }

        public PhasedArrayProbeBuilder CreateProbeBuilder(ProbeConfigurationType probeConfigurationType, bool limitToDeviceCapability)
        {
            // When true, the probe builder works within the device's frequency limits. When false,
            // it gets a clone whose frequency capabilities are device-independent.
            PhasedArrayConnectorCapabilities usedCapabilities = limitToDeviceCapability ? _connectorCapabilities : _connectorCapabilities.CloneWithDeviceIndependentFrequencyCapabilities();
            return PhasedArrayProbeBuilder.Create(probeConfigurationType, usedCapabilities);
        }

        IPhasedArrayProbeBuilder IPhasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType probeConfigurationType, bool limitToDeviceCapability)
        {
            return CreateProbeBuilder(probeConfigurationType, limitToDeviceCapability);
        }
    }
}
