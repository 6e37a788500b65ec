/*
 * Defines a scan node in a layout tree, holding its width and height, one field for each kind of
 * scan descriptor, and a selection flag. The descriptors are separate fields, so any of them may
 * be set or left null.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.NodeDefinitions
{
    public class LayoutItemDispositionScan
    {
        #region Constructors

        /// <summary>
        /// Object initializers run after this constructor, so they can still set Selected to true.
        /// </summary>
        public LayoutItemDispositionScan()
        {
            Selected = false;
        }

        #endregion

        #region Variables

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

        public bool Selected;

        #endregion
    }
}
