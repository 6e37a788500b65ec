using ModelSetupHistory.V1_0R11.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R11.Setup.Layout.NodeDefinitions
{
    /// <summary>
    /// Describes a scan region entry for a layout leaf entry.
    /// </summary>
    public class LayoutItemDispositionScan
    {
        /// <summary>Gets or sets the width properties of a scan region entry for a layout leaf entry.</summary>
        public LayoutItemDimension Width;

        /// <summary>Gets or sets the height properties of a scan region entry for a layout leaf entry..</summary>
        public LayoutItemDimension Height;
        
        /// <summary>Gets or sets the scan plan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutScanPlanDescriptor ScanPlanDescriptor = null;

        /// <summary>Gets or sets the custom scan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutCustomScanDescriptor CustomScanDescriptor = null;

        /// <summary>Gets or sets the A-Scan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutAScanDescriptor AScanDescriptor = null;

        /// <summary>Gets or sets the S-Scan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutSScanDescriptor SScanDescriptor = null;

        /// <summary>Gets or sets the Envelope information of a scan region entry for a layout leaf entry.</summary>
        public LayoutEnvelopeScanDescriptor EnvelopeScanDescriptor = null;

        /// <summary>Gets or sets the CScan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutCScanDescriptor CScanDescriptor = null;

        /// <summary>Gets or sets the End information of a scan region entry for a layout leaf entry.</summary>
        public LayoutEndScanDescriptor EndScanDescriptor = null;

        /// <summary>Gets or sets the Total Focculing Method information of a scan region entry for a layout leaf entry.</summary>
        public LayoutTotalFocusingMethodEndScanDescriptor TotalFocusingMethodEndScanDescriptor = null;

        /// <summary>Gets or sets the Scrolling Total Focculing Method information of a scan region entry for a layout leaf entry.</summary>
        public LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor = null;

        /// <summary>Gets or sets the TFM BScan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutBScanDescriptor BScanDescriptor;

        /// <summary>Gets or sets the TFM AScan information of a scan region entry for a layout leaf entry.</summary>
        public LayoutTFMAscanDescriptor TFMAscanDescriptor;

        /// <summary>
        /// Marks if this item is selected
        /// </summary>
        public bool Selected;

        /// <summary>
        /// Every descriptor field starts null, so a new leaf describes no scan at all. The
        /// descriptor fields are independent of each other, and nothing in this class limits how
        /// many are set at once. Width and Height are also null until assigned. Code reading a leaf
        /// must therefore test each descriptor for null rather than assume exactly one is present.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            // A new leaf starts unselected.
            Selected = false;
        }
    }
}
