/*
 * Six palette kinds numbered 0 to 5, and Amplitude at zero is the default value.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Descriptors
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
