/*
 * Converts a V1_0R22 hardware information setup into its V1_0R23 form and returns null for null
 * input; the platform id goes through the supplied conversion delegate.
 */
using System;
using ModelSetupHistory.V1_0R23.Setup;
using HardwareInformationSetup = ModelSetupHistory.V1_0R23.Setup.HardwareInformationSetup;

namespace ModelSetupHistory.V1_0R23
{
    internal static class SetupConverter
    {
        public static HardwareInformationSetup Convert(ModelSetupHistory.V1_0R22.Setup.HardwareInformationSetup setup, Minoza.SetupHistoryConverter.ReflectionConverter.AutomaticConvertHandler automaticConvert) 
        {  
            if (setup == null)
                return null;

            // Fields map one to one; ModuleId is a direct enum cast that keeps the old numeric
            // value, while PlatformId comes back from the delegate as an object and is then cast.
            return new HardwareInformationSetup
            {
                ModuleId = (ModelSetupHistory.V1_0R23.Setup.Enums.ModuleType)setup.ModuleId,
                PlatformId = (ModelSetupHistory.V1_0R23.Setup.Enums.PlatformType)automaticConvert(setup.PlatformId, typeof(ModelSetupHistory.V1_0R22.Setup.Enums.PlatformType), typeof(ModelSetupHistory.V1_0R23.Setup.Enums.PlatformType)),
                CreationPlatformSerialNumber = setup.CreationPlatformSerialNumber,
            };
        }
    }
}
