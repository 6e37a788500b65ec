/*
 * A split node in a layout tree, holding its size, an orientation, and lists of child split nodes
 * and child scan cells. Both lists start null.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.NodeDefinitions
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
