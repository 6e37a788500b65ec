/*
 * Forms a leaf of the layout tree, with a width, a height and one field for each kind of scan
 * descriptor, from A-scan to TFM views. The code that builds a layout decides which descriptors it
 * fills; the rest stay null.
 */
using Minoza.Model.Setup.Layout.Scan.Descriptors;
using System;

namespace Minoza.Model.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        /// <summary>
        /// Selected starts false here, which is also the field's default value.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }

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

        public Boolean Selected;
    }
}
