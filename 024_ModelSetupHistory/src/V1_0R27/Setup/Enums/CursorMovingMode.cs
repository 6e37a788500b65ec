/*
 * Cursors move either Individual (0) or Paired (1).
 */
namespace ModelSetupHistory.V1_0R27.Setup.Enums
{
    public enum CursorMovingMode

    {

        Individual = 0,

        Paired = 1,
    }
}
