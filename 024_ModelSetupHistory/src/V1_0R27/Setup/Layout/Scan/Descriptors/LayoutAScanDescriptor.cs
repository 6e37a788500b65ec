/*
 * Describes an A-scan view: graphic and data configuration, scan ID and name, display flags,
 * signal appearance and color, grid, and amplitude axis range.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using BaseUtil.Net.Value.Presentation;
    using Configuration;

    using ModelSetupHistory.V1_0R27.Setup.Enums;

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
        /// <summary>
        /// Defaults to 100 when not set. Every other field starts at its zero, false or null
        /// default.
        /// </summary>
        public double AmplitudeAxisRange = 100;
        public bool ShowEnabledGates;
        public bool ShowCurrentContext;
        public bool ShowPalette;
        public bool ShowGainReferenceOverlay;
        public bool Projected;
    }
}
