/*
 * Leaf node of the layout tree. It holds its width, its height, a selection flag and one
 * descriptor slot for each kind of scan display.
 */
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        /// <summary>
        /// Ten descriptor slots are declared, and nothing in this class limits how many are set at
        /// once. Each one starts as null.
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
        /// Selected is set to false explicitly. Every other field keeps its default: null for the
        /// dimensions and the descriptors.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
    }
}
