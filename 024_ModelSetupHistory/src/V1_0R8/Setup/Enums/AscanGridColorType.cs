/*
 * Ascan grid colors with explicit integer values 0 to 4.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    //Used by Ascan
    public enum AscanGridColorType
    {
        Blue = 0,
        Green = 1,
        Red = 2,
        Yellow = 3,
        Black = 4,
    }
}
