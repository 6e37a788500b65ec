/*
 * Hands out probe builders that share one set of frequency capabilities, fixed at construction and
 * never null. The contact builder always receives those capabilities. The dual builder receives
 * them only when asked to stay within the device, and otherwise gets device-independent ones.
 */
namespace Minoza.BusinessCore.Conventional
{
    using System;

    using Minoza.BusinessCore.Capabilities;
    using Minoza.BusinessCore.Mechanical;


    internal class ConventionalEquipmentBuilderFactory : IConventionalEquipmentBuilderFactory
    {
        private readonly FrequencyCapabilities _frequencyCapabilities;

        private ConventionalEquipmentBuilderFactory(FrequencyCapabilities frequencyCapabilities)
        {
            // Every factory method ends up here, so a null capabilities argument fails at creation
            // and not inside a later builder.
            _frequencyCapabilities = frequencyCapabilities 
                ?? throw new ArgumentNullException(nameof(frequencyCapabilities));
        }

        public static ConventionalEquipmentBuilderFactory Create(
            Mechanical mechanical,
            FrequencyCapabilities frequencyCapabilities)
        {
            return new ConventionalEquipmentBuilderFactory(frequencyCapabilities);
        }

        public static ConventionalEquipmentBuilderFactory CreateCopy(IConventionalEquipmentBuilderFactory other)
        {
            // When other is null or not this concrete class, the ?. yields null and the
            // constructor throws ArgumentNullException; otherwise both factories share the same
            // capabilities object.
            return new ConventionalEquipmentBuilderFactory(
                frequencyCapabilities: (other as ConventionalEquipmentBuilderFactory)?._frequencyCapabilities);
        }

        public static ConventionalEquipmentBuilderFactory CreateDefault(FrequencyCapabilities frequencyCapabilities)
        {
            return new ConventionalEquipmentBuilderFactory(frequencyCapabilities);
        }

        public IConventionalContactProbeBuilder CreateContactProbeBuilder()
            => ConventionalContactProbeBuilder.Create(frequencyCapabilities: _frequencyCapabilities);
        /// <summary>
        /// Passing true gives the stored capabilities, and false creates a new device-independent
        /// set on every call.
        /// </summary>
        public IConventionalProbeBuilder CreateDualProbeBuilder(bool limitToDeviceCapability) 
            => ConventionalProbeBuilder.Create(frequencyCapabilities: limitToDeviceCapability ? 
                _frequencyCapabilities :
                FrequencyCapabilities.CreateDeviceIndependentCapabilities());
    }
}
