namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    /// <summary>
    /// Sizing of one side, width or height, of a layout node: a proportion of the space plus pixel
    /// limits.
    /// </summary>
    public class LayoutItemDimension
    {
        public double LayoutProportion;
        public int MinimumPixels;
        public int MaximumPixels;
        public int RealSizePixels;

        /// <summary>
        /// A value of True will indicate that this is the Last LayoutItemDispositionScan node of a Multi Group view.
        /// A LayoutItemDimension with IsMultiLastNode set to true will represent the shared axis parameters of the group it is on.
        /// </summary>
        public bool IsMultiLastNode;
    }
}
