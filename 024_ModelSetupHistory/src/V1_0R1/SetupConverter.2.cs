/*
 * Converts a V1_0R0 model setup into the V1_0R1 form by handing the source straight to
 * OldSetupConverter.Convert.
 */
using System;
using Minoza.SetupHistoryConverter;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R1 {
    static class SetupConverter {
        public static Setup.ModelSetup Convert(V1_0R0.Setup.ModelSetup source, AutomaticConvertHandler automaticConvert) {
            return OldSetupConverter.Convert(source);
        }
    }
}
