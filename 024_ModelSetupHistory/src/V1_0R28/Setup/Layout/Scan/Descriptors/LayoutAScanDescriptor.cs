/*
 * Mutable bag of settings for one A-scan layout item: graphic and data descriptors, an id and
 * name, many display flags, the signal's appearance and color, and a grid. Assigning a descriptor
 * or copying its properties shares the nested GraphicConfig, DataDescriptor and Grid objects
 * rather than duplicating them.
 */
using ModelSetupHistory.V1_0R28.Setup.Enums;
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig { get; set; }
        public LayoutScanDataDescriptor DataDescriptor { get; set; }

        public int ScanID { get; set; }
        public string Name { get; set; }

        public bool AllowEnvelope { get; set; }
        public bool ShowReferenceAmplitudeIndicators { get; set; }
        public bool ShowPositionIndicators { get; set; }
        public bool ShowScanReadings { get; set; }
        public bool ShowTimeCorrectedGainCurve { get; set; }
        public bool ShowLegs { get; set; }
        /// <summary>
        /// The only property with a non-default initial value, so a new descriptor starts with an
        /// amplitude range of 100.
        /// </summary>
        public double AmplitudeAxisRange { get; set; } = 100;

        public AscanAppearanceType SignalAppearance { get; set; }

        public Color SignalColor { get; set; }

        public LayoutItemGrid Grid { get; set; }

        public bool ShowEnabledGates { get; set; }

        public bool ShowCurrentContext { get; set; }
        public bool ShowPalette { get; set; }
        public bool ShowGainReferenceOverlay { get; set; }
        public bool Projected { get; set; }
    }
}
