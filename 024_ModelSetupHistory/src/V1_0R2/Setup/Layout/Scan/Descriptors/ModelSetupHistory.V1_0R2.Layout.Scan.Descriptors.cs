/*
 * Declares three enumerations numbered by position from zero; in PaletteType, Tofd is 2 and
 * TFMZoneOfInfluence is 3.
 */
namespace ModelSetupHistory.V1_0R2.Setup.Layout.Scan.Descriptors
{
    public enum DataType
    {
        Amplitude,
        Position,
    }

    public enum PaletteType
    {
        Amplitude,
        Position,
        Tofd,
        TFMZoneOfInfluence,
    }

    public enum TotalFocusingMethodProjectionType
    {
        End,
        Top,
        Side,
    }
}
