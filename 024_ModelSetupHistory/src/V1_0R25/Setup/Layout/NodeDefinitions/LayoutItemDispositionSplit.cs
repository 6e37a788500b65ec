/*
 * A layout tree node that divides its area by Orientation. Its children are further splits or scan
 * leaves, kept in two separate lists.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.NodeDefinitions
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
