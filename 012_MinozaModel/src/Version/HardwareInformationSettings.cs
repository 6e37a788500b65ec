/*
 * Holds the module, platform and serial number that a setup records about the hardware it was made
 * on. The values come either from a live business device, whose numeric ids are cast straight to
 * the model enums, or from explicit arguments. ExtractSetup writes them into the stored setup
 * form. ApplySetup reads them back, unless the instance was created to follow the device's
 * capabilities; then loaded values are ignored and the device values stay.
 */
using Minoza.BusinessCore;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Version;

namespace Minoza.Model.Version
{
    public sealed class HardwareInformationSettings : IHardwareInformationSettings
    {
        /// <summary>
        /// When true, ApplySetup keeps the constructor values instead of taking those from a loaded
        /// setup.
        /// </summary>
        private readonly bool _adjustToDeviceCapabilities;


        #region Properties

        public ModuleType ModuleId { get; private set; }
        public PlatformType PlatformId { get; private set; }
        public string PlatformSerialNumber { get; private set; }

        #endregion

        /// <summary>
        /// The casts keep the numeric value, so the business device ids must match the numbering of
        /// the model enums.
        /// </summary>
        public HardwareInformationSettings(BusinessCore.IDevice businessDevice) : this((ModuleType)businessDevice.ModuleId,
                                                                         (PlatformType)businessDevice.PlatformId,
                                                                         businessDevice.SerialNumber,
                                                                         businessDevice.AdjustToDeviceCapabilities)
        {
        }

        public HardwareInformationSettings(ModuleType module,
                                           PlatformType platform,
                                           string platformSerialNumber,
                                           bool adjustToDeviceCapabilities)
        {
            ModuleId = module;
            PlatformId = platform;
            PlatformSerialNumber = platformSerialNumber;
            _adjustToDeviceCapabilities = adjustToDeviceCapabilities;
        }

        internal HardwareInformationSetup ExtractSetup()
        {
            var hardwareInformationSetup = new HardwareInformationSetup
                                           {
                                               ModuleId = ModuleId.Convert(),
                                               PlatformId = PlatformId.Convert(),
                                               CreationPlatformSerialNumber = PlatformSerialNumber
                                           };
            return hardwareInformationSetup;
        }

        internal void ApplySetup(HardwareInformationSetup setup)
        {
            // Returning here keeps the hardware information tied to the connected device rather
            // than to the loaded file.
            if (_adjustToDeviceCapabilities == true)
            {
                return;
            }

            ModuleId = setup.ModuleId.Convert();
            PlatformId = setup.PlatformId.Convert();
            PlatformSerialNumber = setup.CreationPlatformSerialNumber;
        }
    }
}
