using Minoza.SetupHistoryConverter;

namespace ModelSetupHistory.V1_0R10
{
    /// <summary>
    /// Upgrades a V1_0R9 setup to V1_0R10 by handing it to OldSetupConverter.
    /// </summary>
    internal static class SetupConverter
    {
        public static Setup.ModelSetup Convert(V1_0R9.Setup.ModelSetup source, ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            return OldSetupConverter.Convert(source);
        }
    }
}
