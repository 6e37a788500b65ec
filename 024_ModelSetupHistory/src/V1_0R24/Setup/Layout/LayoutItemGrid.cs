/*
 * Plain grid settings. LayoutItemGrid holds a show flag and a color, while AxisGridDefinition
 * holds a cell count, a start-to-end range, and line styles for the cells and the boundary.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout
{
    using BaseUtil.Net.Value.Presentation;

    public class LayoutItemGrid
    {
        public bool ShowGrid;

        public Color Color;
    }

    public class AxisGridDefinition
    {
        public uint CellQuantity;
        public double Start;
        public double End;
        public ModelSetupHistory.V1_0R24.Setup.Enums.LineStyle LineStyle;
        public ModelSetupHistory.V1_0R24.Setup.Enums.LineStyle BoundaryLineStyle;
    }
}
