/*
 * Two plain data holders: grid visibility and colour for a layout item, and an axis grid
 * definition with a cell count, a start and end, a line style and a boundary line style.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R32.Setup.Layout
{
   using ModelSetupHistory.V1_0R32.Setup.Enums;

   public class LayoutItemGrid
   {
      public bool ShowGrid;
      public Color Color;
   }

   public class AxisGridDefinition
   {
      public uint     CellQuantity;
      public double   Start;
      public double   End;
      public LineStyle LineStyle;
      public LineStyle BoundaryLineStyle;
   }
}
