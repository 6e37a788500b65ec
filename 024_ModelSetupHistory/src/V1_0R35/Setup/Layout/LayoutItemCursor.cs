/*
 * Stores one cursor's type, whether it is shown, and its value.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup.Layout
{
    public class LayoutItemCursor
    {
        public CursorType Type;

        public bool Show;

        public double Value;
    }
}
