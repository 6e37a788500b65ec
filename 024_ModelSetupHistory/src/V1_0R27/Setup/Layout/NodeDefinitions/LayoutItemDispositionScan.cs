/*
 * Leaf node of the layout tree. It has a width and height, one field for each kind of scan
 * descriptor, and a selection flag. Split nodes hold lists of these as ScanChildNodes.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.NodeDefinitions
{
    using Scan.Descriptors;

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
        /// The dimension and descriptor fields stay null; only Selected is assigned, to false.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            this.Selected = false;
        }
    }
}
