/*
 * Interior node of the layout tree. It carries size and orientation and keeps its child splits and
 * scan leaves in two separate lists, both null until assigned.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R30.Setup.Enums;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.NodeDefinitions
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
