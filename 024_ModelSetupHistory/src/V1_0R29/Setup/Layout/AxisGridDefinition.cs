/*
 * Axis grid settings: a cell count over a start-to-end range, plus a line style and a boundary
 * line style.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;

namespace ModelSetupHistory.V1_0R29.Setup.Layout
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
