/*
 * Splitter node of a layout tree, holding a size, an orientation, and child lists of further
 * splitters and scan nodes, which makes the tree recursive.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionSplit
    {
        //Splitter Node childs
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public OrientationType Orientation;

        /// <summary>
        /// Neither child list has an initializer, so both stay null until assigned.
        /// </summary>
        public List<LayoutItemDispositionSplit> SplitterChildNodes;

        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
