using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup.Layout
{
    /// <summary>
    /// One cursor setting, held in LayoutAxisConfiguration.Cursors.
    /// </summary>
    public class LayoutItemCursor
    {
        public CursorType Type;
        public bool Show;
        public double Value;
    }
}
