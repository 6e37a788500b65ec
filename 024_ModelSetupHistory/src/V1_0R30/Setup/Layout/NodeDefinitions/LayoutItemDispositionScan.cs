/*
 * Leaf node of the layout tree. It holds a width and height, plus one slot for each kind of scan
 * view descriptor, from scan plan through A-, S-, C-, B-, end and total focusing method views.
 * Nothing here ties the slots together, so any number of them may be filled or left null.
 */
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.NodeDefinitions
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
        public LayoutItemDispositionScan()
        {
            // Selected is declared below the constructor, but C# runs field initializers before
            // the constructor body, so this assignment is the value a new node keeps.
            Selected = false;
        }

        public bool Selected;
    }
}
