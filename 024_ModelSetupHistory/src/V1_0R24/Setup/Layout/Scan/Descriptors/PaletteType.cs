/*
 * Six palette kinds for scan descriptors, explicitly numbered 0 to 5, with CouplingCheck last.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    public enum PaletteType

    {

        Amplitude = 0,

        Position = 1,

        RF = 2,

        TFMZoneOfInfluence = 3,

        TFMAmplitude = 4,

        CouplingCheck = 5,
    }
}
