/*
 * Five A-scan grid colours, valued 0 to 4, with Blue as the default.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Enums
{
    public enum AscanGridColorType

    {

        Blue = 0,

        Green = 1,

        Red = 2,

        Yellow = 3,

        Black = 4,
    }
}
