/*
 * Cursor movement mode, where Individual at zero is the default and Paired is 1.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum CursorMovingMode

    {

        Individual = 0,

        Paired = 1,
    }
}
