/*
 * Declares three enumerations numbered by position. In PaletteType, CouplingCheck is last at 5, so
 * appending after it keeps the earlier values.
 */
namespace ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Descriptors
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
        CouplingCheck,
    }

    public enum TotalFocusingMethodProjectionType
    {
        End,
        Top,
        Side,
    }
}
