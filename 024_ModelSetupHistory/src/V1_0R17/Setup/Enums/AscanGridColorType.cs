/*
 * Lists five grid colors with implicit values from 0 (Blue) to 4 (Black).
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum AscanGridColorType
    {
        Blue,
        Green,
        Red,
        Yellow,
        Black,
    }
}
