/*
 * Individual is 0 and the default; Paired is 1.
 */
namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
    public enum CursorMovingMode
    {
        Individual,
        Paired,
    }
}
