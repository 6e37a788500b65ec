using System.Collections.Generic;
using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup.Layout.NodeDefinitions
{
    /// <summary>
    /// Describes a scan region entry descriptor for a layout node entry.
    /// </summary>
    public class LayoutItemDispositionSplit
    {
        /// <summary>Gets or sets the width properties of a scan region entry for a layout node entry.</summary>
        public LayoutItemDimension Width;

        /// <summary>Gets or sets the height properties of a scan region entry for a layout node entry.</summary>
        public LayoutItemDimension Height;

        /// <summary>Gets or sets the orientation for a scan splitter for a layout area node entry.</summary>
        public OrientationType Orientation;

        /// <summary>
        /// Gets or sets the node children. It can be splitter, null or a leaf.
        /// </summary>
        public List<LayoutItemDispositionSplit> SplitterChildNodes;


        /// <summary>
        /// These are the leaf scans of this node, while SplitterChildNodes holds nested splits.
        /// Neither list is initialized, so a new node has null, not empty, child lists.
        /// </summary>
        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
