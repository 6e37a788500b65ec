/*
 * Describes a B-scan view: graphic and data settings, id, name, and whether a palette is shown and
 * which one.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutBScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public Boolean ShowPalette;
        public PaletteType PaletteType;
    }
}
