using ModelSetupHistory.V1_0R34.Setup.Enums;

namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    /// <summary>
    /// Grid along one axis. Cell size is (End - Start) / CellQuantity; for example, 0 to 50 mm with
    /// 10 cells gives 5 mm cells.
    /// </summary>
    public class AxisGridDefinition
    {
        /// <summary>
        /// Number of cells between Start and End.
        /// </summary>
        public uint CellQuantity;

        /// <summary>
        /// [mm]
        /// </summary>
        public double Start;

        /// <summary>
        /// [mm]
        /// </summary>
        public double End;

        public LineStyle LineStyle;
        public LineStyle BoundaryLineStyle;
    }
}
