/*
 * Describes an axis grid: cell count, start and end values, and line styles for cell and boundary
 * lines.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    using ModelSetupHistory.V1_0R27.Setup.Enums;

    public class AxisGridDefinition
    {
        public uint CellQuantity;
        public double Start;
        public double End;
        public LineStyle LineStyle;
        public LineStyle BoundaryLineStyle;
    }
}
