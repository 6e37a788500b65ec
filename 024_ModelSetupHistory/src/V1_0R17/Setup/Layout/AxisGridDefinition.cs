/*
 * Plain data for one axis grid: a cell count, start and end values, and line styles for the cell
 * lines and the boundary.
 */
using ModelSetupHistory.V1_0R17.Setup.Enums;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R17.Setup.Layout
{
    public class AxisGridDefinition
    {
        public uint CellQuantity;
        public double Start;
        public double End;
        public LineStyle LineStyle;
        public LineStyle BoundaryLineStyle;
    }
}
