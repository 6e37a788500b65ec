/*
 * Describes a B-scan view: a source-backed descriptor whose constructor fixes Type to ScanType.B,
 * with a palette choice and its own graphic configuration.
 */
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutBScanDescriptor : LayoutScanDescriptorWithSource
    {
        public bool ShowPalette { get; set; }
        public PaletteType PaletteType { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutBScanDescriptor()
        {
            Type = ScanType.B;
        }
    }
}
