/*
 * Plain data for a display grid, for the grid lines of an axis and for axis zoom. None of these
 * types has behaviour.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup.Layout
{
    public class LayoutItemGrid
    {
        public bool ShowGrid;
        public Color Color;
    }

    public class AxisGridDefinition
    {
        /// <summary>
        /// The count is unsigned, so a negative number of cells cannot be stored.
        /// </summary>
        public uint CellQuantity;
        public double Start;
        public double End;
        public LineStyle LineStyle;
        public LineStyle BoundaryLineStyle;
    }

    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
