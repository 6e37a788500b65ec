/*
 * Four counterbore corners, numbered 0 to 3 starting from TopLeft.
 */
namespace BusinessSetupHistory.V1_0R27.Setup.Enums
{
    public enum CounterboreType { TopLeft, TopRight, BottomLeft, BottomRight }
}
