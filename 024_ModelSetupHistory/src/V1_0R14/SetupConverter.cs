using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R14
{
    /// <summary>
    ///     This static class includes all the Convert method
    ///     of all the classes that defines a converter.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        ///     Converts a model setup into another model
        /// </summary>
        /// <param name="setup">The setup to convert</param>
        /// <param name="automaticConvert">The automatic convert handler</param>
        /// <returns>The converted model setup if the conversion was possible</returns>
        public static Setup.HardwareInformationSetup Convert(V1_0R13.Setup.HardwareInformationSetup setup,
            AutomaticConvertHandler automaticConvert)
        {
            // A missing hardware section stays missing instead of becoming an object filled with
            // defaults.
            if (setup == null)
            {
                return null;
            }

            // Each cast unboxes the handler's result, so the handler must return a boxed value of
            // the target enum or of its underlying integer type; anything else throws. The serial
            // number is not read from the source, and every converted setup gets the fixed text
            // "UNKNOWN".
            return new Setup.HardwareInformationSetup
            {
                ModuleId = (Setup.Enums.ModuleType) automaticConvert(setup.ModuleId, typeof (V1_0R13.Setup.Enums.ModuleType)
                    , typeof (Setup.Enums.ModuleType)),
                PlatformId = (Setup.Enums.PlatformType) automaticConvert(setup.PlatformId, typeof (V1_0R13.Setup.Enums.PlatformType)
                    , typeof (Setup.Enums.PlatformType)),
                CreationPlatformSerialNumber = "UNKNOWN"
            };
        }
    }
}
