/*
 * Upgrades a palettes setup from the V33 model to the V34 model. In V34 each palette category is a
 * single palette rather than a collection. For each category, the first entry of the old
 * collection is passed to the caller-supplied reflection converter along with the V33 and V34
 * palette types, and the result is cast to the V34 palette type. The eight converted palettes are
 * then assembled into a new V34 palettes setup.
 */
using System.Linq;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

using V33 = ModelSetupHistory.V1_0R33.Setup;
using V34 = ModelSetupHistory.V1_0R34.Setup;

namespace ModelSetupHistory.V1_0R34
{
    static class SetupConverter
    {
        /// <summary>
        /// Only the first entry of each old collection is converted and any later entries are
        /// dropped. A null collection makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        public static V34.PalettesSetup Convert(V33.PalettesSetup previousPalettesSetup, AutomaticConvertHandler automaticConvert)
        {
            // An empty collection yields null here, so the delegate receives null for that
            // category. The cast needs the delegate to return a V34 palette or null, or it throws
            // InvalidCastException.
            V34.PaletteSetup amplitudePalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.AmplitudePalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup positionPalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.PositionPalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup tofdPalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.TofdPalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup tFMZoneOfInfluencePalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.TFMZoneOfInfluencePalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup tFMAmplitudePalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.TFMAmplitudePalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup tfmPhaseCoherencePalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.TfmPhaseCoherencePalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup tfmPciWhiteNoiseFilteringPalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.TfmPciWhiteNoiseFilteringPalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));
            V34.PaletteSetup couplingCheckPalettes = (V34.PaletteSetup)automaticConvert(previousPalettesSetup.CouplingCheckPalettes.FirstOrDefault(), typeof(V33.PaletteSetup), typeof(V34.PaletteSetup));

            // Each category maps one-to-one onto the V34 field of the same name, so adding a
            // category means adding both a conversion line above and an assignment here.
            return new V34.PalettesSetup
            {
                AmplitudePalettes = amplitudePalettes,
                PositionPalettes = positionPalettes,
                TofdPalettes = tofdPalettes,
                TFMZoneOfInfluencePalettes = tFMZoneOfInfluencePalettes,
                TFMAmplitudePalettes = tFMAmplitudePalettes,
                TfmPhaseCoherencePalettes = tfmPhaseCoherencePalettes,
                TfmPciWhiteNoiseFilteringPalettes = tfmPciWhiteNoiseFilteringPalettes,
                CouplingCheckPalettes = couplingCheckPalettes
            };
        }
    }
}
