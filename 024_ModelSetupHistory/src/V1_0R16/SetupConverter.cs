/*
 * Converts a V1_0R15 GeneralDisplaySetup into the V1_0R16 one. The palettes and the four enum
 * fields are passed to the caller's automaticConvert delegate together with their source and
 * target types, and each returned object is cast to the target type. The converted PalettesSetup
 * replaces the instance that the target's field initializer created.
 */
using System;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using ModelSetupHistory.V1_0R15;
using ModelSetupHistory.V1_0R16;
using ModelSetupHistory.V1_0R16.Setup;

namespace ModelSetupHistory.V1_0R16
{
    static class SetupConverter
    {
        /// <summary>
        /// automaticConvert receives a value with its source and target types and returns the
        /// converted object.
        /// </summary>
        public static GeneralDisplaySetup Convert(V1_0R15.Setup.GeneralDisplaySetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null source gives null rather than a default setup, so callers must handle null.
            if (setup == null)
            {
                return null;
            }
            // Each cast expects the delegate to return an object of the target type, and a null
            // return for an enum field throws on unboxing; the booleans, PercentageMode,
            // SaveDateTime and the strings are assigned as they are.
            return new GeneralDisplaySetup
            {
                PalettesSetup = (PalettesSetup)automaticConvert(setup.PalettesSetup,
                                                                typeof(V1_0R15.Setup.PalettesSetup),
                                                                typeof(PalettesSetup)),
                CurrentLayout = (ModelSetupHistory.V1_0R16.Setup.Enums.LayoutType)
                                automaticConvert(setup.CurrentLayout,
                                                 typeof(V1_0R15.Setup.Enums.LayoutType),
                                                 typeof(ModelSetupHistory.V1_0R16.Setup.Enums.LayoutType)),
                LayoutGroupMode = (ModelSetupHistory.V1_0R16.Setup.Enums.LayoutGroupMode)
                                    automaticConvert(setup.LayoutGroupMode,
                                                    typeof(V1_0R15.Setup.Enums.LayoutGroupMode),
                                                    typeof(ModelSetupHistory.V1_0R16.Setup.Enums.LayoutGroupMode)),
                LayoutScreenMode = (ModelSetupHistory.V1_0R16.Setup.Enums.LayoutScreenMode)
                                    automaticConvert(setup.LayoutScreenMode,
                                                    typeof(V1_0R15.Setup.Enums.LayoutScreenMode),
                                                    typeof(ModelSetupHistory.V1_0R16.Setup.Enums.LayoutScreenMode)),
                ShowIndicationTable = setup.ShowIndicationTable,
                Theme = (ModelSetupHistory.V1_0R16.Setup.Enums.ThemeType)automaticConvert(setup.Theme, 
                                                                                        typeof(V1_0R15.Setup.Enums.ThemeType), 
                                                                                        typeof(ModelSetupHistory.V1_0R16.Setup.Enums.ThemeType)),
                ShowHelpInWizard = setup.ShowHelpInWizard,
                PercentageMode = setup.PercentageMode,
                ShowWeld = setup.ShowWeld,
                ShowLegs = setup.ShowLegs,
                SaveDateTime = setup.SaveDateTime,
                Notes = setup.Notes,
                Header = setup.Header
            };
        }
    }
}
