using ModelSetupHistory.V1_0R11.Setup.Enums;

namespace ModelSetupHistory.V1_0R11.Setup.Layout
{
    /// <summary>
    /// Describes a cursor on scan
    /// </summary>
    public class LayoutItemCursor
    {
        /// <summary>
        /// Type of the cursor.
        /// </summary>
        public CursorType Type;

        /// <summary>
        /// is the cursor displayed
        /// </summary>
        public bool Show;

        /// <summary>
        /// value of the cursor
        /// </summary>
        public double Value;
    }
}
