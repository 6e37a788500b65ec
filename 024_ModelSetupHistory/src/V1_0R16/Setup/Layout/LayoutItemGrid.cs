/*
 * Plain grid settings for a layout item, holding a visibility flag and a color, with no behavior.
 */
using ModelSetupHistory.V1_0R16.Setup.Enums;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R16.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;
        public Color Color;
    }
}
