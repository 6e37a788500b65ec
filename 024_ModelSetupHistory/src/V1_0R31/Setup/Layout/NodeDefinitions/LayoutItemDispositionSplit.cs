/*
 * Inner node of the layout tree: it divides its area along Orientation into child split nodes and
 * scan leaves.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.NodeDefinitions
{


    public class LayoutItemDispositionSplit
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public OrientationType Orientation;

        /// <summary>
        /// This list holds the same type, which makes the tree nest to any depth.
        /// </summary>
        public List<LayoutItemDispositionSplit> SplitterChildNodes;
        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
