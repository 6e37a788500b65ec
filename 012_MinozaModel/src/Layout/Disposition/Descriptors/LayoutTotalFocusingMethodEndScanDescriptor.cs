/*
 * Describes a total focusing method end scan view: Type is fixed to
 * ScanType.TotalFocusingMethodEnd, with a palette choice and a graphic configuration next to the
 * inherited data descriptor.
 */
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutTotalFocusingMethodEndScanDescriptor : LayoutScanDescriptorWithSource
    {
        public bool ShowPalette { get; set; }
        public PaletteType PaletteType { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutTotalFocusingMethodEndScanDescriptor()
        {
            Type = ScanType.TotalFocusingMethodEnd;
        }
    }
}
