/*
 * Holds a grid's visibility flag and color as plain fields.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;
        public Color Color;
    }
}
