/*
 * Nineteen presets numbered 0 to 18 without gaps, and Default at zero is what an unset preset id
 * holds.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Enums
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

        RollerFORM_XL = 15,

        SteerROVER = 16,

        VersaMOUSE = 17,

        /// <summary>
        /// Weld_Rover at 18 is the highest value, and a preset added after it keeps all earlier
        /// numbers.
        /// </summary>
        Weld_Rover = 18,
    }
}
