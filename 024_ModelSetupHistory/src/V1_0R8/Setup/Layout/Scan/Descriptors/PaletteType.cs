/*
 * Kinds of palette that a scan descriptor can apply.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Layout.Scan.Descriptors
{
    public enum PaletteType
    {
        Amplitude = 0,
        Position = 1,
        Tofd = 2,
        TFMZoneOfInfluence = 3,
    }
}
