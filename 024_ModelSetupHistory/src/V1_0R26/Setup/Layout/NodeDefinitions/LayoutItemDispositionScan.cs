/*
 * Describes a leaf of the layout tree: its width and height, one slot for each kind of scan
 * descriptor, and whether it is selected. The class holds data only, and nothing here limits how
 * many descriptor slots are filled.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.NodeDefinitions
{
   public class LayoutItemDispositionScan
   {
      public LayoutItemDimension                           Width;
      public LayoutItemDimension                           Height;

      public LayoutScanPlanDescriptor                      ScanPlanDescriptor;
      public LayoutCustomScanDescriptor                    CustomScanDescriptor;
      public LayoutAScanDescriptor                         AScanDescriptor;
      public LayoutSScanDescriptor                         SScanDescriptor;
      public LayoutEnvelopeScanDescriptor                  EnvelopeScanDescriptor;
      public LayoutCScanDescriptor                         CScanDescriptor;
      public LayoutEndScanDescriptor                       EndScanDescriptor;
      public LayoutTotalFocusingMethodEndScanDescriptor    TotalFocusingMethodEndScanDescriptor;
      public LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor;
      public LayoutBScanDescriptor                         BScanDescriptor;
      public LayoutTFMAscanDescriptor                      TFMAscanDescriptor;

      public bool                                          Selected;

      public LayoutItemDispositionScan()
      {
         // Sets false explicitly, which is already the bool default. Fields not set here keep
         // their type defaults.
         Selected = false;
      }
   }
}
