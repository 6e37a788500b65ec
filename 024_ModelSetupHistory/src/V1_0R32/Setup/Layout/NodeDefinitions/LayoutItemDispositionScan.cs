/*
 * Defines a leaf of the layout tree: a width and a height, one field for each kind of scan
 * descriptor, and a selection flag.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
        
        /// <summary>
        /// Each descriptor field is independent, and nothing in this class limits how many of them
        /// are set at once.
        /// </summary>
        public LayoutItemDimension Width;

        public LayoutItemDimension Height;

        public LayoutScanPlanDescriptor ScanPlanDescriptor;

        public LayoutCustomScanDescriptor CustomScanDescriptor;

        public LayoutAScanDescriptor AScanDescriptor;

        public LayoutSScanDescriptor SScanDescriptor;
        
        public LayoutEnvelopeScanDescriptor EnvelopeScanDescriptor;
        
        public LayoutCScanDescriptor CScanDescriptor;
        
        public LayoutTotalFocusingMethodEndScanDescriptor TotalFocusingMethodEndScanDescriptor;

        public LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor;
        
        public LayoutBScanDescriptor BScanDescriptor;
        
        public LayoutTFMAscanDescriptor TFMAscanDescriptor;

        /// <summary>
        /// Set to false on construction; marks this item as selected.
        /// </summary>
        public bool Selected;
    }
}
