/*
 * Describes an A-scan view in a layout. It inherits a data descriptor, fixes Type to ScanType.A in
 * its constructor, and carries the amplitude range, signal appearance and colour, palette choice,
 * many display flags and a graphic configuration.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutAScanDescriptor : LayoutScanDescriptorWithSource
    {
        /// <summary>
        /// Defaults to 100.0 when not set; every bool flag below starts false.
        /// </summary>
        public double AmplitudeAxisRange { get; set; } = 100.0;
        public bool AllowEnvelope { get; set; }
        public bool ShowReferenceAmplitudeIndicators { get; set; }
        public bool ShowPositionIndicators { get; set; }
        public bool ShowScanReadings { get; set; }
        public bool ShowTimeCorrectedGainCurve { get; set; }
        public bool ShowGainReferenceOverlay { get; set; }
        public bool ShowLegs { get; set; }
        public SignalAppearanceType SignalAppearance { get; set; }
        public Color SignalColor { get; set; }
        public bool ShowCurrentContext { get; set; }
        public bool Projected { get; set; }
        public bool ShowPalette { get; set; }
        public PaletteType PaletteType { get; set; }
        /// <summary>
        /// Created once per descriptor and read-only, so axis settings are added to its list
        /// instead of replacing it.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutAScanDescriptor()
        {
            Type = ScanType.A;
        }
    }
}
