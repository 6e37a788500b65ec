/*
 * Plain sizing data for one layout item: a proportion plus minimum, maximum and actual pixel
 * sizes. It has no behavior.
 */
using ModelSetupHistory.V1_0R16.Setup.Enums;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R16.Setup.Layout
{
    public class LayoutItemDimension
    {
        public double LayoutProportion;
        public int MinimumPixels;
        public int MaximumPixels;
        public int RealSizePixels;
    }
}
