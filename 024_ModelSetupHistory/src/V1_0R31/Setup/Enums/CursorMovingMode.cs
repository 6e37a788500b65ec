/*
 * Whether cursors move one at a time or together as a pair.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  public enum CursorMovingMode {
    Individual,
    Paired
  }
}
