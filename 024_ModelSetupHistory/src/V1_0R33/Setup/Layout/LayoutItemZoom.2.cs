namespace ModelSetupHistory.V1_0R33.Setup.Layout
{
    /// <summary>
    /// CellQuantity is unsigned, so it cannot hold a negative cell count.
    /// </summary>
    public class AxisGridDefinition
    {
        public uint CellQuantity;
        public double Start;
        public double End;
        public ModelSetupHistory.V1_0R33.Setup.Enums.LineStyle LineStyle;
        public ModelSetupHistory.V1_0R33.Setup.Enums.LineStyle BoundaryLineStyle;
    }

    /// <summary>
    /// Zoom state of one axis.
    /// </summary>
    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
