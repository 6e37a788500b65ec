/*
 * Holds one IPalette for each palette kind, and applies a PaletteSetup to the palette named by the
 * given PaletteType.
 */
using Minoza.Model.Setup;

namespace Minoza.Model.Display.Palette
{
    public interface IPalettes
    {
        IPalette AmplitudePalettes { get; }

        IPalette PositionPalettes { get; }

        IPalette TofdPalettes { get; }

        IPalette TfmAimPalettes { get; }

        IPalette TFMAmplitudePalettes { get; }

        IPalette TfmPhaseCoherencePalettes { get; }

        IPalette TfmPciWhiteNoiseFilteringPalettes { get; }

        IPalette CouplingCheckPalettes { get; }

        void ApplySetup(PaletteSetup setup, PaletteType paletteType);
    }
}
