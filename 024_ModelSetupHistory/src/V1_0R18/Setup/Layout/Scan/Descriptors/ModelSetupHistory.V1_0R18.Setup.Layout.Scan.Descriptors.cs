/*
 * Declares three enumerations that number their members from zero by position; for example,
 * TotalFocusingMethodProjectionType.Side is 2.
 */
namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors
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
        RF,
        TFMZoneOfInfluence,
        TFMAmplitude,
    }

    public enum TotalFocusingMethodProjectionType
    {
        End,
        Top,
        Side,
    }
}
