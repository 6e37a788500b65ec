/*
 * Lists the palette kinds a scan can apply; Amplitude is zero and the default.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Layout.Scan.Descriptors
{
    public enum PaletteType
    {
        Amplitude,
        Position,
        Tofd,
        TFMZoneOfInfluence,
    }
}
