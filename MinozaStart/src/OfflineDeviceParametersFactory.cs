using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.DataComponent;
using HALServiceGatewayBridge;
using Minoza.Model.Version;

namespace Minoza.Start
{
    /// <summary>
    /// The application's side of BusinessCore's construction, in the setup state: the device's
    /// capabilities come from what the instrument advertises, and its data programming, under the
    /// acquisition state's constraints as an instrument's is, from
    /// DataProgrammingDefaultBuilders.CreateForSetupState, the Offline builder (no hardware touched).
    /// The device's acquisition configuration is the engine's, which the start hands to the state
    /// machine too (its rate changes reach BusinessCore), and there are no digital inputs.
    /// </summary>
    public sealed class OfflineDeviceParametersFactory : IDeviceParametersFactory
    {
        public readonly AcquisitionConfigurationStandIn EngineConfiguration = new AcquisitionConfigurationStandIn();

        public DeviceCapabilities CreateDeviceCapabilities(ModuleType moduleType)
        {
            var fullMatrixCapture = new FullMatrixCaptureCapabilities();
            return new DeviceCapabilities(ModuleCapabilitiesFactory.Create((ulong)moduleType), new PhasedArrayCapability(),
                new UltrasoundCapability(), fullMatrixCapture, fullMatrixCapture, fullMatrixCapture, fullMatrixCapture);
        }

        public DeviceParameters CreateDeviceParameters(DeviceCapabilities deviceCapabilities, DeviceInformation deviceInformation)
        {
            return new DeviceParameters(CreateProgramming(deviceCapabilities, new AcquisitionConstraints()), deviceCapabilities, new List<DigitalInputConfig>(), new AcquisitionConfiguration(EngineConfiguration), deviceInformation);
        }

        /// <summary>
        /// An Offline data programming with the given state's constraints (the setup state's when
        /// none are given).
        /// </summary>
        internal static ConfigurationParameter CreateProgramming(DeviceCapabilities deviceCapabilities, IStateConstraints constraints = null)
        {
            return new ConfigurationParameter(DataProgrammingDefaultBuilders.CreateForSetupState(deviceCapabilities, constraints).CreateDataProgramming(), () => 0UL, () => 0UL);
        }

        public List<DeviceParameters> CreateMultipleDeviceParameters(int quantity, ModuleType moduleType)
        {
            return Enumerable.Range(0, quantity)
                .Select(i => CreateDeviceParameters(CreateDeviceCapabilities(moduleType), new DeviceInformation((ulong)moduleType, 0, "MX-" + i)))
                .ToList();
        }

        public bool IsModuleTypeSupported(ModuleType moduleType) => true;
    }
}
