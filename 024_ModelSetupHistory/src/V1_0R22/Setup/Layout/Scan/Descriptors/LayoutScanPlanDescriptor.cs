using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// Display settings for a scan plan view: graphics, three display toggles, id and name. It
  /// carries no data descriptor.
  /// </summary>
  public class LayoutScanPlanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfiguration;

    public bool DisplayProbesAndWedges;

    public bool DisplayTimeOfFlightDiffractionVisualization;

    public  bool DisplayFormationsVisualizations;
    
    public int ScanID;

    public string Name;
  }
}
