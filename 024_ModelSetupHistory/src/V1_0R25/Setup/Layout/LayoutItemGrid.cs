/*
 * Holds whether a scan grid is drawn and the color it uses.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R25.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;

        public Color Color;
    }
}
