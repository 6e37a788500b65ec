/*
 * Describes one total focusing method end scan in a layout: its graphic and data configuration, an
 * ID and name, whether and which palette is shown, and a flag for using the legacy pipeline.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
   public class LayoutTotalFocusingMethodEndScanDescriptor
   {
      public LayoutScanGraphicConfiguration GraphicConfig;
      public LayoutScanDataDescriptor       DataDescriptor;

      public int    ScanID;
      public string Name;

      public bool        ShowPalette;
      public PaletteType PaletteType;
      public bool UseLegacyPipeline;
   }
}
