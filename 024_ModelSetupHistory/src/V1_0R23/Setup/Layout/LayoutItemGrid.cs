/*
 * Holds whether a scan grid is shown and the color it is drawn in.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R23.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;

        public Color Color;
    }
}
