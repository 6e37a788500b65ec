/*
 * Describes a scrolling total focusing method scan with a projection type, palette settings and a
 * graphic configuration; the constructor argument picks the top or side scan type.
 */
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutTotalFocusingMethodScrollingScanDescriptor : LayoutScanDescriptorWithSource
    {
        public TotalFocusingMethodProjectionType ProjectionType { get; set; }
        public bool ShowPalette { get; set; }
        public PaletteType PaletteType { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutTotalFocusingMethodScrollingScanDescriptor(bool isTopScan)
        {
            // One class serves two scan types: passing true gives TotalFocusingMethodTop, and
            // false gives TotalFocusingMethodSide.
            Type = isTopScan ? ScanType.TotalFocusingMethodTop : ScanType.TotalFocusingMethodSide;
        }
    }
}
