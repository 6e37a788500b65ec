/*
 * A splitter node in the layout tree, with a size and an orientation. It keeps nested splitters
 * and scan leaves in separate lists, so a layout can nest to any depth.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.NodeDefinitions
{
   public class LayoutItemDispositionSplit
   {
      public LayoutItemDimension                           Width;
      public LayoutItemDimension                           Height;
      public OrientationType                               Orientation;
      public List<LayoutItemDispositionSplit>              SplitterChildNodes;
      public List<LayoutItemDispositionScan>               ScanChildNodes;
   }
}
