/*
 * Plain data for a C-scan view. It has the same fields as the B-scan descriptor plus a data source
 * ID and an IsVertical flag.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
   using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

   public class LayoutCScanDescriptor
   {
      public LayoutScanGraphicConfiguration  GraphicConfig;
      public LayoutScanDataDescriptor DataDescriptor;
      public int       ScanID;
      public string    Name;
      public bool      ShowPalette;
      public PaletteType PaletteType;
      public int       DataSourceId;
      public bool      IsVertical;
   }
}
