/*
 * Converts a V1_0R1 setup model into the V1_0R2 model by passing the source straight to
 * OldSetupConverter.Convert.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R2
{
    internal static class SetupConverter
    {
        public static Setup.ModelSetup Convert(V1_0R1.Setup.ModelSetup source, AutomaticConvertHandler automaticConvert)
        {
            return OldSetupConverter.Convert(source);
        }
    }
}
