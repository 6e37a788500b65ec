using System.Collections.Generic;
using ModelSetupHistory.V1_0R34.Setup.Enums;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.NodeDefinitions
{
    /// <summary>
    /// This node is used in:
    /// 1. The parent node of the hierarchy, with the current LayoutID.
    /// 2. An intermediate node in the hierarchy, which always has :
    /// </summary>
    public class LayoutItemDispositionSplit
    {
        /// <summary>
        /// Rules to decide the width/height.
        /// </summary>
        public LayoutItemDimension Width;

        public LayoutItemDimension Height;

        /// <summary>
        /// If Orientation is SPLIT_VERTICAL_TOP_TO_LEFT => child list will be SplitterChildNodes
        /// If Orientation is Splitter_TOP_TO_BOTTOM => child list will be splitterChildNodes.
        /// </summary>
        public OrientationType Orientation;

        /// <summary>
        /// Neither child list has an initializer, so both are null until assigned or deserialized.
        /// Check each one before walking the tree.
        /// </summary>
        public List<LayoutItemDispositionSplit> SplitterChildNodes;
        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
