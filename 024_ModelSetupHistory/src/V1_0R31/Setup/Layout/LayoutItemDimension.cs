/*
 * Size of a layout node along one axis: a proportional share, pixel bounds and the real pixel
 * size.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Layout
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
