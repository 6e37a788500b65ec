/*
 * Sizes a layout node along one axis by proportion, pixel bounds and real pixel size.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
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
