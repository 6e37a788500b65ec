/*
 * Describes a scrolling total focusing method view: graphic and data settings, id, name, which
 * projection it shows, and its palette.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public TotalFocusingMethodProjectionType ProjectionType;
        public Boolean ShowPalette;
        public PaletteType PaletteType;
    }
}
