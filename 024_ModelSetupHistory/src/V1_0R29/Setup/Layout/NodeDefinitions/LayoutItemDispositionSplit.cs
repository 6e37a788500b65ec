/*
 * Inner node of a layout tree: a size, a split orientation, and child lists of nested split nodes
 * and scan leaf nodes.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionSplit
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;
        public OrientationType Orientation;
        public List<LayoutItemDispositionSplit> SplitterChildNodes;
        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
