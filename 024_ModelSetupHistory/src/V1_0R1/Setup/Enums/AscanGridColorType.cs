/*
 * Grid colours numbered 0 to 4; Blue is the default.
 */
namespace ModelSetupHistory.V1_0R1.Setup.Enums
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
