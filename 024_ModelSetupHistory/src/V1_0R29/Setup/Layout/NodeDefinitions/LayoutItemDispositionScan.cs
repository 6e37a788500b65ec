/*
 * Leaf node of a layout tree, listed by LayoutItemDispositionSplit among its scan children. It
 * carries a width and a height, one field for each kind of view descriptor, and a selected flag.
 */
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.NodeDefinitions
{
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
        public bool Selected;

        /// <summary>
        /// Every node starts unselected, and all descriptor fields stay null until assigned.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
    }
}
