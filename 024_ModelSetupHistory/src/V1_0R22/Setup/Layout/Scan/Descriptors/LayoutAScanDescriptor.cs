/*
 * Display settings for an A-scan view: graphics and data source, overlay toggles, signal
 * appearance and colour, grid, and the amplitude axis range.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R22.Setup.Enums;
using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;

        /// <summary>
        /// Selects the patch, group, gate and context the view reads.
        /// </summary>
        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool AllowEnvelope;

        public bool ShowReferenceAmplitudeIndicators;

        public bool ShowPositionIndicators;

        public bool ShowScanReadings;

        public bool ShowTimeCorrectedGainCurve;

        public bool ShowLegs;

        /// <summary>
        /// This is the only field with a non-default initializer, so a new descriptor starts at 100
        /// rather than 0.
        /// </summary>
        public double AmplitudeAxisRange = 100;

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
