/*
 * Plain data for a cursor: its type, a visibility flag and a value.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class LayoutItemCursor
  {
    public CursorType Type;

    public bool Show;

    public double Value;
  }
}
