/*
 * Holds one A-scan view's settings as public fields with no methods, so any copying, comparing or
 * checking happens in the code that uses it.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R20.Setup.Enums;
using ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// A-scan view settings. GraphicConfig, DataDescriptor and Grid stay null until assigned, because
  /// the class sets no defaults.
  /// </summary>
  public class LayoutAScanDescriptor
  {
    public LayoutScanGraphicConfiguration GraphicConfig;

    public LayoutScanDataDescriptor DataDescriptor;

    /// <summary>
    /// Spelled ScanID here, but ScanId in the end-scan and envelope descriptors, so field-by-field
    /// copies between them must map the names.
    /// </summary>
    public int ScanID;

    public string Name;

    public bool AllowEnvelope;

    public bool ShowReferenceAmplitudeIndicators;

    public bool ShowPositionIndicators;

    public bool ShowScanReadings;

    public bool ShowTimeCorrectedGainCurve;

    public bool ShowLegs;

    public AscanAppearanceType SignalAppearance;

    public Color SignalColor;

    public LayoutItemGrid Grid;

    public bool ShowEnabledGates;

    public bool ShowCurrentContext;

    public bool ShowPalette;
    
    public bool Projected;
  }
}
