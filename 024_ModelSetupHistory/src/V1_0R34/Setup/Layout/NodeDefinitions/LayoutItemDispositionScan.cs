using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.NodeDefinitions
{
    /// <summary>
    /// Leaf of the layout tree: one view cell with its size rules and one descriptor field per view
    /// kind. The class does not limit how many descriptors are set.
    /// </summary>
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
        public LayoutTotalFocusingMethodEndScanDescriptor TotalFocusingMethodEndScanDescriptor;
        public LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor;
        public LayoutBScanDescriptor BScanDescriptor;
        public LayoutTFMAscanDescriptor TFMAscanDescriptor;

        /// <summary>
        /// The Table component reads Layout to load the Viewer components according to this member.
        /// </summary>
        /// <remarks>
        /// Some old columns didn't have a descriptor, this removes those checks.
        /// </remarks>
        public bool Selected;

        public LayoutItemDispositionScan()
        {
            // New leaves start unselected, so the Table component loads no viewer for them until
            // Selected is set.
            Selected = false;
        }
    }
}
