/*
 * Plain zoom state for a layout item, holding two flags plus a start and a ratio, with no
 * behavior.
 */
using ModelSetupHistory.V1_0R16.Setup.Enums;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R16.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
