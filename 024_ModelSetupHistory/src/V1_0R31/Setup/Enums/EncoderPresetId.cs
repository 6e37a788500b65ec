/*
 * Twenty-one encoder preset choices numbered in declaration order; Default is zero, so an unset
 * field reads as Default.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  public enum EncoderPresetId {
    Default,
    AxSEAM,
    Chain,
    Cobra,
    FlexoForm,
    Glider,
    HSMT_Compact,
    HSMT_Flex,
    HST_Lite,
    HST_X04,
    HydroFORM,
    HydroFORM2,
    MapROVER,
    MapScanner,
    Mini_Wheel,
    RollerFORM,
    RollerFORM_XL,
    SteerROVER,
    VersaMOUSE,
    Weld_Rover,
    Wire_Encoder
  }
}
