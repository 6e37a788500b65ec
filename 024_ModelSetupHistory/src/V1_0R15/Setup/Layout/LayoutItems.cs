/*
 * Plain data holders for layout parts. They describe a dimension given as a proportion with
 * minimum, maximum and actual pixel sizes, and a grid switch with a color. They also describe an
 * axis grid with a cell count, start, end and two line styles, and a zoom state with show, enable,
 * start and ratio. None of them has behavior.
 */
using ModelSetupHistory.V1_0R15.Setup.Enums;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R15.Setup.Layout
{
    public class LayoutItemDimension
    {
        public double LayoutProportion;
        public int MinimumPixels;
        public int MaximumPixels;
        public int RealSizePixels;
    }

    public class LayoutItemGrid
    {
        public bool ShowGrid;
        public Color Color;
    }

    public class AxisGridDefinition
    {
        public uint CellQuantity;
        public double Start;
        public double End;
        public LineStyle LineStyle;
        public LineStyle BoundaryLineStyle;
    }

    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
