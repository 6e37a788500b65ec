/*
 * Declares three value-only enumerations whose members count from zero in order; for example,
 * PaletteType.TFMAmplitude is 4.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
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
