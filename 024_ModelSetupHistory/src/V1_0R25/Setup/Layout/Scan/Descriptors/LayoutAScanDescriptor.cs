/*
 * Describes an A-scan view in a layout. It holds graphic and data descriptors, a scan ID and name,
 * display toggles for overlays and indicators, the signal's appearance and color, a grid, and an
 * amplitude axis range.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;
using ModelSetupHistory.V1_0R25.Setup.Layout;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration.LayoutScanGraphicConfiguration GraphicConfig;

        public ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors.LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool AllowEnvelope;

        public bool ShowReferenceAmplitudeIndicators;

        public bool ShowPositionIndicators;

        public bool ShowScanReadings;

        public bool ShowTimeCorrectedGainCurve;

        public bool ShowLegs;

        public ModelSetupHistory.V1_0R25.Setup.Enums.AscanAppearanceType SignalAppearance;

        public Color SignalColor;

        public LayoutItemGrid Grid;

        public bool ShowEnabledGates;

        public bool ShowCurrentContext;

        public bool ShowPalette;

        public bool ShowGainReferenceOverlay;

        public bool Projected;

        /// <summary>
        /// Starts at 100.0 rather than 0, so a descriptor created without setting the range still
        /// has a nonzero amplitude axis.
        /// </summary>
        public double AmplitudeAxisRange = 100.0;
    }
}
