/*
 * Four counterbore corner positions, numbered 0 to 3 in declared order.
 */
namespace BusinessSetupHistory.V1_0R24.Setup.Enums
{
    public enum CounterboreType { TopLeft, TopRight, BottomLeft, BottomRight }
}
