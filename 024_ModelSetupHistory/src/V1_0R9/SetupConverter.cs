/*
 * Upgrades a V1_0R8 model setup to the V1_0R9 type for the chain listed in Versions, handing the
 * whole conversion to OldSetupConverter.
 */
using System;
using System.Text;
using Minoza.SetupHistoryConverter;
using ModelSetupHistory.V1_0R8.Setup;

namespace ModelSetupHistory.V1_0R9
{
    internal static class SetupConverter
    {
        public static Setup.ModelSetup Convert(ModelSetup source, ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            return OldSetupConverter.Convert(source);
        }
    }
}
