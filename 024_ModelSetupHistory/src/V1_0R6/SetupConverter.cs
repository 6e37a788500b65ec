using Minoza.SetupHistoryConverter;

namespace ModelSetupHistory.V1_0R6
{
    /// <summary>
    /// Upgrades a V1_0R5 setup to V1_0R6 by handing it to OldSetupConverter.
    /// </summary>
    internal static class SetupConverter
    {
        public static Setup.ModelSetup Convert(V1_0R5.Setup.ModelSetup source, ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            return OldSetupConverter.Convert(source);
        }
    }
}
