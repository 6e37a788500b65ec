/*
 * Describes one axis grid: its cell count, the start and end of its span, and the line styles for
 * the grid and its boundary.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup.Layout
{
    public class AxisGridDefinition
    {
        public uint CellQuantity;

        public double Start;

        public double End;

        public ModelSetupHistory.V1_0R25.Setup.Enums.LineStyle LineStyle;

        public ModelSetupHistory.V1_0R25.Setup.Enums.LineStyle BoundaryLineStyle;
    }
}
