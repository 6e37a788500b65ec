/*
 * Plain settings holder for an axis grid: a Start and End value, an unsigned cell count and two
 * line styles, one of them for the boundary.
 */
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class AxisGridDefinition
    {
        public double Start { get; set; }

        public double End { get; set; }

        public uint CellQuantity { get; set; }

        public LineStyle LineStyle { get; set; }

        public LineStyle BoundaryLineStyle { get; set; }
    }
}
