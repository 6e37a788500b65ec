/*
 * Describes a split node with an orientation, a width and height, and child split and scan nodes.
 * Splits nest into a tree whose leaves are scan nodes.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.NodeDefinitions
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
