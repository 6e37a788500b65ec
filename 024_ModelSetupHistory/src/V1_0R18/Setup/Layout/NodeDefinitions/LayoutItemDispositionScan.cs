/*
 * Describes one scan cell of a layout: its width and height, one slot for each kind of scan view
 * descriptor, and a selection flag. No descriptor is created here, so each slot stays null until
 * assigned.
 */
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.NodeDefinitions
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
            // This sets the value a bool field already defaults to, so a new node always starts
            // unselected.
            Selected = false;
        }
    }
}
