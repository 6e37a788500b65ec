/*
 * Converts a GeneralDisplaySetup from the V1_0R23 model to the V1_0R24 model. Nested setups and
 * enums go through the caller-supplied automaticConvert delegate. It receives the source value
 * with its old and new types and returns an object, which is then cast to the new type. Plain
 * values are copied directly, and a null input yields null.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using GeneralDisplaySetupV1_0R23 = ModelSetupHistory.V1_0R23.Setup.GeneralDisplaySetup;
using PalettesSetupV1_0R23 = ModelSetupHistory.V1_0R23.Setup.PalettesSetup;
using GeneralDisplaySetupV1_0R24 = ModelSetupHistory.V1_0R24.Setup.GeneralDisplaySetup;
using PalettesSetupV1_0R24 = ModelSetupHistory.V1_0R24.Setup.PalettesSetup;
using LayoutTypeV1_0R23 = ModelSetupHistory.V1_0R23.Setup.Enums.LayoutType;
using LayoutGroupModeV1_0R23 = ModelSetupHistory.V1_0R23.Setup.Enums.LayoutGroupMode;
using LayoutScreenModeV1_0R23 = ModelSetupHistory.V1_0R23.Setup.Enums.LayoutScreenMode;
using ThemeTypeV1_0R23 = ModelSetupHistory.V1_0R23.Setup.Enums.ThemeType;
using LayoutTypeV1_0R24 = ModelSetupHistory.V1_0R24.Setup.Enums.LayoutType;
using LayoutGroupModeV1_0R24 = ModelSetupHistory.V1_0R24.Setup.Enums.LayoutGroupMode;
using LayoutScreenModeV1_0R24 = ModelSetupHistory.V1_0R24.Setup.Enums.LayoutScreenMode;
using ThemeTypeV1_0R24 = ModelSetupHistory.V1_0R24.Setup.Enums.ThemeType;

namespace ModelSetupHistory.V1_0R24
{
    static class SetupConverter
    {
        /// <summary>
        /// For each call, automaticConvert must return a value of the requested target type, or the
        /// cast in the initializer fails.
        /// </summary>
        public static GeneralDisplaySetupV1_0R24 Convert(GeneralDisplaySetupV1_0R23 setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            // ShowMultipleLegs takes no value from the source; every converted setup gets true.
            // The other plain fields are assigned straight from the old setup.
            return new GeneralDisplaySetupV1_0R24
            {
                PalettesSetup = (PalettesSetupV1_0R24)automaticConvert(setup.PalettesSetup, typeof(PalettesSetupV1_0R23), typeof(PalettesSetupV1_0R24)),
                CurrentLayout = (LayoutTypeV1_0R24)automaticConvert(setup.CurrentLayout, typeof(LayoutTypeV1_0R23), typeof(LayoutTypeV1_0R24)),
                LayoutGroupMode = (LayoutGroupModeV1_0R24)automaticConvert(setup.LayoutGroupMode, typeof(LayoutGroupModeV1_0R23), typeof(LayoutGroupModeV1_0R24)),
                LayoutScreenMode = (LayoutScreenModeV1_0R24)automaticConvert(setup.LayoutScreenMode, typeof(LayoutScreenModeV1_0R23), typeof(LayoutScreenModeV1_0R24)),
                ShowIndicationTable = setup.ShowIndicationTable,
                Theme = (ThemeTypeV1_0R24)automaticConvert(setup.Theme, typeof(ThemeTypeV1_0R23), typeof(ThemeTypeV1_0R24)),
                ShowHelpInWizard = setup.ShowHelpInWizard,
                PercentageMode = setup.PercentageMode,
                ShowWeld = setup.ShowWeld,
                ShowLegs = setup.ShowLegs,
                ShowMultipleLegs = true,
                SaveDateTime = setup.SaveDateTime,
                Notes = setup.Notes,
                Header = setup.Header,
            };
        }
    }
}
