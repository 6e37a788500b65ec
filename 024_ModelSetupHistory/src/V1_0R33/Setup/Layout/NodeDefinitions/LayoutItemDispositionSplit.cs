/*
 * Inner layout-tree node with Width, Height and Orientation that holds child split nodes and child
 * scan nodes; neither list is created here, so both start null.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup.Layout.NodeDefinitions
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
