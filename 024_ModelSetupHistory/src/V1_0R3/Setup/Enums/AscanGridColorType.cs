/*
 * Colour choices for the A-scan grid; Blue, the first, is default.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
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
