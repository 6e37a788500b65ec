using ModelSetupHistory.V1_0R34.Setup.Enums;
using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one A-scan view: axes, data source, signal drawing and overlays.
    /// AmplitudeAxisRange starts at 100 when nothing assigns it, which is inside its documented 0
    /// to 200 range.
    /// </summary>
    public class LayoutAScanDescriptor
    {
        /// <summary>
        /// Configuration of the applied axes.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig;

        /// <summary>
        /// Definition of data to show.
        /// </summary>
        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// The unique ID of the layout (A-Scan).
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;

        public bool AllowEnvelope;
        public bool ShowReferenceAmplitudeIndicators;
        public bool ShowPositionIndicators;
        public bool ShowScanReadings;
        public bool ShowTimeCorrectedGainCurve;
        public bool ShowLegs;
        public AscanAppearanceType SignalAppearance;

        /// <summary>
        /// Color applied when SignalAppearance is set to Fill or Line.
        /// </summary>
        public Color SignalColor;

        /// <summary>
        /// The maximum amplitude shown on the A-SCAN axis [0 to 200].
        /// </summary>
        public double AmplitudeAxisRange = 100.0;

        /// <summary>
        /// Separate from the per-axis AxisGridDefinition in GraphicConfig. This one holds only
        /// visibility and colour.
        /// </summary>
        public LayoutItemGrid Grid;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public bool ShowEnabledGates;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public bool ShowCurrentContext;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public bool ShowPalette;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public bool ShowGainReferenceOverlay;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public bool Projected;
    }
}
