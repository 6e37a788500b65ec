/*
 * Plain settings for a TFM A-scan view: graphic and data descriptors, an ID and a name.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutTFMAscanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;
  }
}
