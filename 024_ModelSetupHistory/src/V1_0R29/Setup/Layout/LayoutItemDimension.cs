/*
 * Size of a layout node along one side: a proportion, pixel limits, real pixel size and a flag.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Layout
{
    public class LayoutItemDimension
    {
        public double LayoutProportion;
        public int MinimumPixels;
        public int MaximumPixels;
        public int RealSizePixels;
        public bool IsMultiLastNode;
    }
}
