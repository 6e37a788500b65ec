/*
 * Cursor moving modes: Individual is 0, the default, and Paired is 1.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum CursorMovingMode
    {
        Individual = 0,
        Paired = 1,
    }
}
