/*
 * A leaf node of a layout tree. It carries width and height dimensions, one field for each scan
 * descriptor kind, and a selection flag.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.NodeDefinitions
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
        /// A bool field already defaults to false, so the constructor only makes that start state
        /// explicit. Object initializers run after the constructor and can still set Selected.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
    }
}
