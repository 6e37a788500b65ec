/*
 * Nineteen encoder presets with explicit values 0 to 18 and Default at 0. Each stored number is
 * pinned by its initializer, so adding a preset requires a new unused value.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Enums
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

        Weld_Rover = 18,
    }
}
