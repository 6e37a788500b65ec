/*
 * A cursor on a layout axis: its type, visibility and position value.
 */
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup.Layout
{
    public class LayoutItemCursor
    {
        public CursorType Type;
        public bool Show;
        public double Value;
    }
}
