/*
 * Lists the palettes a view can use, with fixed values starting at Amplitude as zero; the
 * converter matches them by name.
 */
namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public enum PaletteType
    {
        Amplitude = 0,
        Position = 1,
        RF = 2,
        TFMAim = 3,
        TFMAmplitude = 4,
        TfmPhaseCoherence = 5,
        TfmPciWhiteNoiseFiltering = 6,
        CouplingCheck = 7,
    }
}
