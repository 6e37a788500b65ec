/*
 * Eighteen presets numbered 0 to 17 without gaps, and Default at zero is what an unset preset id
 * holds.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum EncoderPresetId

    {

        Default = 0,

        AxSEAM = 1,

        Chain = 2,

        Cobra = 3,

        FlexoForm = 4,

        Glider = 5,

        HSMT_Compact = 6,

        HSMT_Flex = 7,

        HST_Lite = 8,

        HST_X04 = 9,

        HydroFORM = 10,

        MapROVER = 11,

        MapScanner = 12,

        Mini_Wheel = 13,

        RollerFORM = 14,

        SteerROVER = 15,

        VersaMOUSE = 16,

        /// <summary>
        /// Weld_Rover at 17 is the highest value, and a preset added after it keeps all earlier
        /// numbers.
        /// </summary>
        Weld_Rover = 17,
    }
}
