/*
 * Sizes a layout node along one direction: a proportion, minimum and maximum pixels, an actual
 * pixel size, and a flag.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Layout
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
