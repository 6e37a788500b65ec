/*
 * Settings for a view described by LayoutAScanDescriptor: graphic and data descriptors, a scan ID
 * and name, display flags, signal appearance and color, a grid, and an amplitude axis range.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R29.Setup.Enums;
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
{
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
        public AscanAppearanceType SignalAppearance;
        public Color SignalColor;
        public LayoutItemGrid Grid;
        public bool ShowEnabledGates;
        public bool ShowCurrentContext;
        public bool ShowPalette;
        public bool ShowGainReferenceOverlay;
        public bool Projected;
        /// <summary>
        /// The other fields start at their type defaults, but the amplitude axis range starts at
        /// 100.0 on every new instance.
        /// </summary>
        public double AmplitudeAxisRange = 100.0;
    }
}
