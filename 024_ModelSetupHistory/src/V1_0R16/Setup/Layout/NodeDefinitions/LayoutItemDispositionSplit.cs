/*
 * Describes a split node in the layout tree: its size, its orientation, and child lists holding
 * nested split nodes and scan nodes.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup.Layout.NodeDefinitions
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
