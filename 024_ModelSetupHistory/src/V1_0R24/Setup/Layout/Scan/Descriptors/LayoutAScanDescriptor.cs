/*
 * Describes an A-scan view as plain fields: graphic and data descriptors, an id and name, an
 * amplitude axis range, a signal appearance and color, a grid, and flags for the overlays and
 * indicators to draw.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using BaseUtil.Net.Value.Presentation;
    using ModelSetupHistory.V1_0R24.Setup.Enums;
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        /// <summary>
        /// New descriptors start with a range of 100.0 rather than zero; every other field keeps
        /// its type default.
        /// </summary>
        public double AmplitudeAxisRange = 100.0;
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
    }
}
