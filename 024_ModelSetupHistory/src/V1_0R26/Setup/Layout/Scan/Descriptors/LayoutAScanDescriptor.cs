/*
 * Plain settings for an A-scan view: graphic and data descriptors, an ID and a name, an amplitude
 * axis range, and display flags and appearance options.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors
{
  public class LayoutAScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    public int ScanID;

    public string Name;

    /// <summary>
    /// Starts at 100.0 rather than zero; the Grid and DataDescriptor fields get no initialiser, so
    /// they start null.
    /// </summary>
    public double AmplitudeAxisRange = 100.0;

    public bool AllowEnvelope;

    public bool ShowReferenceAmplitudeIndicators;
    
    public bool ShowPositionIndicators;

    public bool ShowScanReadings;

    public bool ShowTimeCorrectedGainCurve;

    public bool ShowLegs;

    public AscanAppearanceType SignalAppearance; 

    public BaseUtil.Net.Value.Presentation.Color SignalColor; 

    public LayoutItemGrid Grid;

    public bool ShowEnabledGates;

    public bool ShowCurrentContext;
    
    public bool ShowPalette;
    
    public bool ShowGainReferenceOverlay;

    public bool Projected;
  }
}
