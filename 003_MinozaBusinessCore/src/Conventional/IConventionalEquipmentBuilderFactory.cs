/*
 * Creates builders for contact probes and for dual probes, where the dual builder can be limited
 * to device capability.
 */
namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalEquipmentBuilderFactory
    {
        IConventionalContactProbeBuilder CreateContactProbeBuilder();
        IConventionalProbeBuilder CreateDualProbeBuilder(bool limitToDeviceCapability);
    }
}
