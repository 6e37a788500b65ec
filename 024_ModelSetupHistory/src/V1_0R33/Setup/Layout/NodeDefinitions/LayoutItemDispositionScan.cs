/*
 * Leaf node of the layout tree: it carries Width and Height sizing, one field for each of several
 * scan descriptor kinds, and a Selected flag.
 */
using ModelSetupHistory.V1_0R33.Setup.Layout.Scan;
using ModelSetupHistory.V1_0R33.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R33.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        /// <summary>
        /// Nothing here sets or checks these descriptors; they start null, and the node keeps
        /// whichever ones a caller assigns.
        /// </summary>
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
        public bool Selected;

        /// <summary>
        /// Only Selected is set; Width, Height and every descriptor stay null until assigned.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
    }
}
