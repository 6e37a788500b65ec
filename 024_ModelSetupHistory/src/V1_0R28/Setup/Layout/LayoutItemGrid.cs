/*
 * Plain grid settings with no behavior: a visibility flag and a color.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid { get; set; }

        public Color Color { get; set; }
    }
}
