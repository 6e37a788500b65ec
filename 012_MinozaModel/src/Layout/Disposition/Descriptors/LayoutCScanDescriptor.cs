/*
 * Describes a C-scan view, fixing Type to ScanType.C and adding palette, orientation and a data
 * source id next to the inherited data descriptor.
 */
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutCScanDescriptor : LayoutScanDescriptorWithSource
    {
        public bool ShowPalette { get; set; }
        public PaletteType PaletteType { get; set; }
        /// <summary>
        /// This id is stored apart from the ids in the inherited DataDescriptor; nothing here links
        /// them.
        /// </summary>
        public int DataSourceId { get; set; }
        public bool IsVertical { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutCScanDescriptor()
        {
            Type = ScanType.C;
        }
    }
}
