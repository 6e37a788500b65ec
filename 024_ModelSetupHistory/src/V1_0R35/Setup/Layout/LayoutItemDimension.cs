/*
 * Holds a node's size as a proportion, minimum, maximum and real pixel sizes, and a flag.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Layout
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
