/*
 * Declares plain data for an axis grid (cell count, start, end and two line styles) and for an
 * axis zoom (visibility, enablement, start and ratio).
 */
namespace ModelSetupHistory.V1_0R35.Setup.Layout
{
    public class AxisGridDefinition
    {
        #region Variables

        public uint CellQuantity;

        public double Start;

        public double End;

        public Enums.LineStyle LineStyle;

        public Enums.LineStyle BoundaryLineStyle;
        #endregion
    }

    public class LayoutItemZoom
    {
        #region Variables

        public bool Show;

        public bool Enable;

        public double Start;

        public double Ratio;

        #endregion
    }
}
