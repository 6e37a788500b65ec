/*
 * Plain field-only holders for the visual attributes of layout items: cursors, node sizing, grid
 * display, axis grid cell count and bounds with line styles, and zoom. None of them has behaviour
 * or initializers, so every field starts at its type's default value.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R30.Setup.Enums;

namespace ModelSetupHistory.V1_0R30.Setup.Layout
{
    public class LayoutItemCursor
    {
        public CursorType Type;
        public bool Show;
        public double Value;
    }

    public class LayoutItemDimension
    {
        public double LayoutProportion;
        public int MinimumPixels;
        public int MaximumPixels;
        public int RealSizePixels;
        public bool IsMultiLastNode;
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
