/*
 * Forms a branch of the layout tree, sized by Width and Height and laid out along Orientation,
 * with further splits and scan leaves held in two separate lists.
 */
using System.Collections.Generic;
using Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup.Layout.NodeDefinitions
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
