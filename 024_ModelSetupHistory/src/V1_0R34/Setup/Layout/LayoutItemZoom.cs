/*
 * Plain data for a zoom: two flags plus a start and a ratio, with no behavior.
 */
using ModelSetupHistory.V1_0R34.Setup.Enums;

namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
