/*
 * Palette kinds numbered implicitly from 0, with Amplitude first.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Descriptors
{
    public enum PaletteType
    {
        Amplitude,
        Position,
        RF,
        TFMZoneOfInfluence,
        TFMAmplitude,
    }
}
