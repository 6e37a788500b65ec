using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup.Layout
{
    /// <summary>
    /// Describes the grid to display on an axis.
    /// </summary>
    public class AxisGridDefinition
    {
        /// <summary>
        /// The number of cells to display.
        /// </summary>
        public uint CellQuantity;

        /// <summary>
        /// Beginning of displayed cells .in UI unit
        /// </summary>
        public double Start;

        /// <summary>
        /// End of displayd cells .in UI unit
        /// </summary>
        public double End;

        /// <summary>
        /// Grid dashlines style
        /// </summary>
        public LineStyle LineStyle;

        /// <summary>
        /// Boundary dashlines style
        /// </summary>
        public LineStyle BoundaryLineStyle;
    }
}
