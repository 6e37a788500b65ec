/*
 * Describes a scan node in the layout: its width and height, one field for each kind of scan
 * descriptor, and whether the node is selected.
 */
using ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R16.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        /// <summary>
        /// Width and height use LayoutItemDimension, as split nodes do.
        /// </summary>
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
            // A new node starts unselected, and its descriptor fields stay null until they are
            // assigned.
            Selected = false;
        }
    }
}
