/*
 * Cursor moving modes, where Individual is 0 and Paired is 1 implicitly.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum CursorMovingMode
    {
        Individual,
        Paired,
    }
}
