/*
 * Counterbore type that CounterboreSetup.Type holds and compares exactly.
 */
namespace BusinessSetupHistory.V1_0R29.Setup.Enums
{
    public enum CounterboreType { TopLeft, TopRight, BottomLeft, BottomRight }
}
