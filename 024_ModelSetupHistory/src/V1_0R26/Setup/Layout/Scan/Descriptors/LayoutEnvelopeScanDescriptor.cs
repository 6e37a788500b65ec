/*
 * Plain settings for an envelope scan view: graphic and data descriptors, an ID, a name and two
 * indicator flags.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutEnvelopeScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanId;

    public string Name;
    
    public bool ShowReferenceAmplitudeIndicators;
    
    public bool ShowPositionIndicators;
  }
}
