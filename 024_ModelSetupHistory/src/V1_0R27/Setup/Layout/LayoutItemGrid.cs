/*
 * Holds whether a grid is shown and the color to draw it.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    using BaseUtil.Net.Value.Presentation;

    public class LayoutItemGrid
    {
        public bool ShowGrid;

        public Color Color;
    }
}
