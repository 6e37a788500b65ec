/*
 * Describes an envelope view with graphics, data, ID and name, plus flags for reference-amplitude
 * and position indicators; it has no palette fields.
 */
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors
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
