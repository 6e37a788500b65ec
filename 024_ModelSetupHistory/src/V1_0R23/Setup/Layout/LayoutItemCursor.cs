/*
 * Holds one axis cursor: its type, whether it is shown, and its position value.
 */
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup.Layout
{
    public class LayoutItemCursor
    {
        public CursorType Type;

        public bool Show;

        public double Value;
    }
}
