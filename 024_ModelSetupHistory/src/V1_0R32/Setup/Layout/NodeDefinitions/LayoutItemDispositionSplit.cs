/*
 * Defines a splitter node of the layout tree, which nests further splitters and scan leaves and
 * carries its own sizes and an orientation.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.NodeDefinitions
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
