/*
 * Stores whether a grid is drawn and the colour used for it.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R35.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;

        public Color Color;
    }
}
