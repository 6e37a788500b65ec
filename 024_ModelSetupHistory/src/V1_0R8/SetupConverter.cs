using Minoza.SetupHistoryConverter;

namespace ModelSetupHistory.V1_0R8
{
    /// <summary>
    /// Upgrades a V1_0R7 setup to V1_0R8 by handing it to OldSetupConverter.
    /// </summary>
    internal static class SetupConverter
    {
        public static Setup.ModelSetup Convert(V1_0R7.Setup.ModelSetup source, ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            return OldSetupConverter.Convert(source);
        }
    }
}
