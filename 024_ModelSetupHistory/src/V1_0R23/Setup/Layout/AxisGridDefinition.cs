/*
 * Describes an axis grid: a cell count, start and end values, and line styles for grid and
 * boundary lines.
 */
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup.Layout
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
