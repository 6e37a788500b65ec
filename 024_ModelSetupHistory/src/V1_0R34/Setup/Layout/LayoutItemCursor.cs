using ModelSetupHistory.V1_0R34.Setup.Enums;

namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    /// <summary>
    /// One cursor on a scan axis. Show hides it without clearing its Value.
    /// </summary>
    public class LayoutItemCursor
    {
        public CursorType Type;
        public bool Show;

        /// <summary>
        /// Depending on <see cref="Type"/>, corresponds to either the Position value [mm] or the Thickness value [mm]
        /// </summary>
        public double Value;
    }
}
