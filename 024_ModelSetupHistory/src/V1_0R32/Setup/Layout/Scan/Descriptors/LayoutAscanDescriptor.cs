/*
 * Plain data for an A-scan view: graphic and data configuration, scan ID and name, signal
 * appearance and colour, a grid, an amplitude axis range and a set of display toggles.
 */
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
   using ModelSetupHistory.V1_0R32.Setup.Enums;
   using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;

   public class LayoutAScanDescriptor
   {
      public LayoutScanGraphicConfiguration GraphicConfig;
      public LayoutScanDataDescriptor DataDescriptor;
      public int ScanID;
      public string Name;
      public bool AllowEnvelope;
      public bool ShowReferenceAmplitudeIndicators;
      public bool ShowPositionIndicators;
      public bool ShowScanReadings;
      public bool ShowTimeCorrectedGainCurve;
      public bool ShowLegs;
      public AscanAppearanceType  SignalAppearance;
      public Color                SignalColor;
      public LayoutItemGrid       Grid;
      /// <summary>
      /// This is the only field with a non-default initial value, so a new descriptor starts at 100
      /// here, while its flags start false and Grid starts null until assigned.
      /// </summary>
      public double               AmplitudeAxisRange = 100d;
      public bool ShowEnabledGates;
      public bool ShowCurrentContext;
      public bool ShowPalette;
      public bool ShowGainReferenceOverlay;
      public bool Projected;
   }
}
