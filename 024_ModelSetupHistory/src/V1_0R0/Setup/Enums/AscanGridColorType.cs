/*
 * Five grid colours, valued 0 to 4 in declaration order.
 */
namespace ModelSetupHistory.V1_0R0.Setup.Enums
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
