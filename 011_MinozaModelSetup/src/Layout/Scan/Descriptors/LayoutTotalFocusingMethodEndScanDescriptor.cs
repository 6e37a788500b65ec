/*
 * Describes a total focusing method end view: graphic and data settings, id, name, and its palette
 * choice.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public Boolean ShowPalette;
        public PaletteType PaletteType;
    }
}
