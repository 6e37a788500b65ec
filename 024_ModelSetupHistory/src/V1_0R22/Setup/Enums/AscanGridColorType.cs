/*
 * Five grid colors numbered 0 to 4, and Blue is the default value.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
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
