/*
 * Describes an S-scan view with Type fixed to ScanType.S, adding legs, palette and ShowVpaAxis
 * flags to the inherited data descriptor and a graphic configuration holding rotation and axes.
 */
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutSScanDescriptor : LayoutScanDescriptorWithSource
    {
        public bool ShowLegs { get; set; }
        public bool ShowPalette { get; set; }
        public PaletteType PaletteType { get; set; }
        public bool ShowVpaAxis { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutSScanDescriptor()
        {
            Type = ScanType.S;
        }
    }
}
