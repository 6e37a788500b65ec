namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Creates equipment (transducer, wedge, ...) builders
    /// </summary>
    public interface IConventionalEquipmentBuilderFactory
    {
        /// <summary>
        /// Creates a new probe builder
        /// </summary>
        IConventionalContactProbeBuilder CreateContactProbeBuilder();

        /// <summary>
        /// Creates a new probe builder
        /// </summary>
        IConventionalProbeBuilder CreateDualProbeBuilder(bool limitToDeviceCapability);
    }
}
