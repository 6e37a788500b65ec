using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.DigitalInput;
using Minoza.DataComponent;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Data structure which aggregates different information about a device
    /// </summary>
    public class DeviceParameters
    {
        /// <summary>
        /// Gets the device configuration parameters
        /// </summary>
        public ConfigurationParameter ConfigurationParameters { get; }

        /// <summary>
        /// Gets the device capabilities
        /// </summary>
        public DeviceCapabilities DeviceCapabilities { get; }

        /// <summary>
        /// Gets the devices digital inputs configs
        /// </summary>
        public IReadOnlyList<DigitalInputConfig> DigitalInputs { get; }

        /// <summary>
        /// Gets the device acquisition configuration.
        /// </summary>
        public IAcquisitionConfiguration AcquisitionConfiguration { get; }

        /// <summary>
        /// Gets the device information
        /// </summary>
        public DeviceInformation DeviceInformation { get; }

        /// <summary>
        /// Stores the given references as they are, with no null checks.
        /// </summary>
        public DeviceParameters(ConfigurationParameter configurationParameters,
            DeviceCapabilities deviceCapabilities,
            IReadOnlyList<DigitalInputConfig> digitalInputs,
            IAcquisitionConfiguration acquisitionConfiguration,
            DeviceInformation deviceInformation)
        {
            ConfigurationParameters = configurationParameters;
            DeviceCapabilities = deviceCapabilities;
            DigitalInputs = digitalInputs;
            AcquisitionConfiguration = acquisitionConfiguration;
            DeviceInformation = deviceInformation;
        }
    }
}
