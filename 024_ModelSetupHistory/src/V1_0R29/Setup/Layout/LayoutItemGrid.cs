/*
 * Whether a grid is shown, and the color it uses.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R29.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;
        public Color Color;
    }
}
