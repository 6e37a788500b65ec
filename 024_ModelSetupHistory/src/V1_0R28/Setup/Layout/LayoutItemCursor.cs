/*
 * Plain cursor settings: a cursor type, a show flag that starts off and a value that starts at
 * zero.
 */
using ModelSetupHistory.V1_0R28.Setup.Enums;
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class LayoutItemCursor
    {
        public CursorType Type { get; set; }

        public bool Show { get; set; } = false;

        public double Value { get; set; } = 0.0;
    }
}
