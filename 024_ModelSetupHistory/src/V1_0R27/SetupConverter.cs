/*
 * Converts a hardware information setup from the namespace aliased V1_0R25 into this version's
 * type, returning null for null input.
 */
using V1_0R26Enums = ModelSetupHistory.V1_0R26.Setup.Enums;
using ModelSetupHistory.V1_0R27.Setup;
using ModelSetupHistory.V1_0R27.Setup.Enums;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using V1_0R25 = ModelSetupHistory.V1_0R26;

namespace ModelSetupHistory.V1_0R27
{
    internal static class SetupConverter
    {
        public static HardwareInformationSetup Convert(V1_0R25.Setup.HardwareInformationSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null) return null;

            return new HardwareInformationSetup
            {
                ModuleId = (ModuleType)setup.ModuleId,
                PlatformId = (PlatformType)automaticConvert(setup.PlatformId, typeof(V1_0R26Enums.PlatformType), typeof(PlatformType)),
                CreationPlatformSerialNumber = setup.CreationPlatformSerialNumber
            };
        }
    }
}
