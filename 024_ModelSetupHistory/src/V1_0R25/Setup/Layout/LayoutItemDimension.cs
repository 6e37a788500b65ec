/*
 * Holds one layout node size: a proportion, minimum, maximum and actual pixels, and a last-node
 * flag.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Layout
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
