/*
 * Converts a V1_0R14 hardware information setup into the V1_0R15 type. Each enum goes through the
 * supplied conversion handler along with its source and target types, and the serial number is
 * copied as is.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R15
{
    static class SetupConverter
    {
        public static Setup.HardwareInformationSetup Convert(V1_0R14.Setup.HardwareInformationSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // Null in, null out.
            if (setup == null) return null;

            return new Setup.HardwareInformationSetup
            {
                ModuleId = (Setup.Enums.ModuleType)automaticConvert(setup.ModuleId, typeof(V1_0R14.Setup.Enums.ModuleType), typeof(Setup.Enums.ModuleType)),
                PlatformId = (Setup.Enums.PlatformType)automaticConvert(setup.PlatformId, typeof(V1_0R14.Setup.Enums.PlatformType), typeof(Setup.Enums.PlatformType)),
                CreationPlatformSerialNumber = setup.CreationPlatformSerialNumber
            };
        }
    }
}
