/*
 * Represents a scan leaf in a layout tree: a selection flag, a width and height, and one field for
 * each kind of scan descriptor the leaf can carry.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        public bool Selected;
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

        public LayoutItemDispositionScan()
        {
            // New leaves start unselected; the descriptor fields stay null until assigned.
            Selected = false;
        }
    }
}
