/*
 * Holds one cursor: its type, whether it is shown, and its position value.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    using ModelSetupHistory.V1_0R27.Setup.Enums;

    public class LayoutItemCursor
    {
        public CursorType Type;

        public bool Show;

        public double Value;
    }
}
