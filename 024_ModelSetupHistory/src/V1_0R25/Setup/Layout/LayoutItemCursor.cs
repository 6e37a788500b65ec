/*
 * Holds one axis cursor: its type, whether it is shown, and its value.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup.Layout
{
    public class LayoutItemCursor
    {
        public ModelSetupHistory.V1_0R25.Setup.Enums.CursorType Type;

        public bool Show;

        public double Value;
    }
}
