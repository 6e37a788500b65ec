using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R4.Setup.Layout
{
    /// <summary>
    /// Describes the grid to display on a scan.
    /// </summary>
    public class LayoutItemGrid
    {
        /// <summary>
        /// If true, the grid is displayed.
        /// </summary>
        public bool ShowGrid;

        /// <summary>
        /// The grid color.
        /// </summary>
        public Color Color;
    }
}
