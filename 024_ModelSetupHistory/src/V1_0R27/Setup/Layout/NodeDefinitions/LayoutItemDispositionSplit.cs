/*
 * Inner node of the layout tree: its size, the orientation it splits along, and child lists that
 * can hold further splits or scan leaves.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.NodeDefinitions
{
    using System.Collections.Generic;
    using ModelSetupHistory.V1_0R27.Setup.Enums;

    public class LayoutItemDispositionSplit
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public OrientationType Orientation;

        public List<LayoutItemDispositionSplit> SplitterChildNodes;

        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
