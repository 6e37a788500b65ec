/*
 * Defines a layout split node with a size, an orientation, and child lists of nested split nodes
 * and scan nodes; both lists are null until assigned.
 */
using System.Collections.Generic;

using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionSplit
    {
        #region Variables

        public LayoutItemDimension Width;

        public LayoutItemDimension Height;

        public OrientationType Orientation;

        public List<LayoutItemDispositionSplit> SplitterChildNodes;

        public List<LayoutItemDispositionScan> ScanChildNodes;

        #endregion
    }
}
