using Minoza.SetupHistoryConverter;

namespace ModelSetupHistory.V1_0R7
{
    /// <summary>
    /// Upgrades a V1_0R6 setup to V1_0R7 by handing it to OldSetupConverter.
    /// </summary>
    internal static class SetupConverter
    {
        public static Setup.ModelSetup Convert(V1_0R6.Setup.ModelSetup source, ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            return OldSetupConverter.Convert(source);
        }
    }
}
