/*
 * Describes one scan cell of a layout: its width and height, one slot for each kind of scan view
 * descriptor, and a selection flag.
 */
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R21.Setup.Layout.NodeDefinitions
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
        /// Every descriptor slot starts null and Selected starts false. Nothing here limits how
        /// many slots are filled, so readers must test each slot for null.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }
    }
}
