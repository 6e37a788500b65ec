/*
 * Plain record of one cursor's type, visibility flag and value.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

    public class LayoutItemCursor
    {
        public CursorType Type;
        public bool Show;
        public double Value;
    }
}
