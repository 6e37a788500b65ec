/*
 * Sizing used as a layout node's Width or Height: a proportion plus pixel bounds and size.
 */
namespace ModelSetupHistory.V1_0R33.Setup.Layout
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
