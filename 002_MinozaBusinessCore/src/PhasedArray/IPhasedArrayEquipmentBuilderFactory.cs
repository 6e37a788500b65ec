/*
 * Creates probe builders: a contact builder, or one for a configuration type that can be limited
 * to device capability.
 */
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayEquipmentBuilderFactory
    {
        IPhasedArrayContactProbeBuilder CreateContactProbeBuilder();
        IPhasedArrayProbeBuilder CreateProbeBuilder(ProbeConfigurationType probeConfigurationType, bool limitToDeviceCapability);
    }
}
