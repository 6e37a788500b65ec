/*
 * Describes a splitter node with size and orientation whose children are further splitters and
 * scan leaves, forming a recursive layout tree.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.NodeDefinitions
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
