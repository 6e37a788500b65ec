using System;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using ModelSetupHistory.V1_0R12.Setup;

namespace ModelSetupHistory.V1_0R13
{
    /// <summary>
    /// Generated class used to convert older setup in new one.
    /// All converters are tested to verify that the output setup could be deserialized without issue.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Null input yields null. Only the minimum and maximum thickness are copied.
        /// ThicknessSource always starts as a new default instance rather than being derived from
        /// the input.
        /// </summary>
        public static ModelSetupHistory.V1_0R13.Setup.ThicknessSettingsSetup Convert(ModelSetupHistory.V1_0R12.Setup.ThicknessSettingsSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if(setup == null)
            {
                return null;
            }
            
            return new ModelSetupHistory.V1_0R13.Setup.ThicknessSettingsSetup()
            {
                MinimumThickness = setup.MinimumThickness, MaximumThickness = setup.MaximumThickness, 
                ThicknessSource = new ModelSetupHistory.V1_0R13.Setup.ThicknessSourceSetup()
            };
        }
    }
}
