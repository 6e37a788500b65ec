namespace ModelSetupHistory.V1_0R5.Setup.Layout
{
    /// <summary>
    /// Parameter managing the sizes of a layout item.
    /// </summary>
    public class LayoutItemDimension
    {
        /// <summary>Proportion of the parent screen used to display the layout item.</summary>
        public double LayoutProportion;

        /// <summary>Minimum number of pixels to display the item.</summary>
        public int MinimumPixels;

        /// <summary>Maximum number of pixels to display the item.</summary>
        public int MaximumPixels;

        /// <summary>Number of pixels needed to display the item.</summary>
        public int RealSizePixels;
    }
}
