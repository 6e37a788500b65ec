/*
 * Groups what ending a layout scan needs as plain public fields: graphic configuration, data
 * descriptor, scan id, name and palette settings.
 */
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanId;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
