/*
 * Plain data for a B-scan view: graphic and data configuration, scan ID and name, and whether a
 * palette is shown and of which type.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
   using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

   public class LayoutBScanDescriptor 
   {
      public LayoutScanGraphicConfiguration  GraphicConfig;
      public LayoutScanDataDescriptor DataDescriptor;
      public int       ScanID;
      public string    Name;
      public bool      ShowPalette;
      public PaletteType PaletteType;
   }
}
