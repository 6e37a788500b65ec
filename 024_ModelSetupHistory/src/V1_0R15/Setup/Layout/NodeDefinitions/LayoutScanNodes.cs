/*
 * Builds a layout tree from two node kinds. A split node holds an orientation and lists of child
 * split nodes and scan nodes. A scan node holds one descriptor field per scan kind plus a
 * selection flag. Both kinds carry width and height as LayoutItemDimension.
 */
using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;
using ModelSetupHistory.V1_0R15.Setup.Layout.Scan.Descriptors;
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R15.Setup.Layout.NodeDefinitions
{
    /// <summary>
    /// The constructor sets only Selected, so every descriptor field starts null until it is
    /// assigned.
    /// </summary>
    public class LayoutItemDispositionScan
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public LayoutScanPlanDescriptor ScanPlanDescriptor;
        public LayoutCustomScanDescriptor CustomScanDescriptor;
        public LayoutAScanDescriptor AScanDescriptor;
        public LayoutSScanDescriptor SScanDescriptor;
        public LayoutEnvelopeScanDescriptor EnvelopeScanDescriptor;
        public LayoutCScanDescriptor CScanDescriptor;
        public LayoutEndScanDescriptor EndScanDescriptor;
        public LayoutTotalFocusingMethodEndScanDescriptor TotalFocusingMethodEndScanDescriptor;
        public LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor;
        public LayoutBScanDescriptor BScanDescriptor;
        public LayoutTFMAscanDescriptor TFMAscanDescriptor;

        public Boolean Selected;

        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
    }

    public class LayoutItemDispositionSplit
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public OrientationType Orientation;

        /// <summary>
        /// Neither child list is initialized here, so a node built without them has null lists, not
        /// empty ones.
        /// </summary>
        public List<LayoutItemDispositionSplit> SplitterChildNodes;

        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
