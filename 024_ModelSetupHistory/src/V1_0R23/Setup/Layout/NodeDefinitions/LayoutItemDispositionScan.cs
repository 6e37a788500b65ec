/*
 * Describes a scan node in a layout: its width and height, one field for each kind of scan
 * descriptor, and a selection flag. Each descriptor field stays null until it is set, and this
 * class places no limit on how many are set at once. It holds no child nodes, so it ends a branch
 * of the split tree.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R23.Setup.Layout.NodeDefinitions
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

        public LayoutItemDispositionScan()
        {
            // Every scan node starts out unselected.
            Selected = false;
        }
    }
}
