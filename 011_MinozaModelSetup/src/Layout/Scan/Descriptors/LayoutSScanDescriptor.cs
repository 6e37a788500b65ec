/*
 * Describes an S-scan view: graphic and data settings, id, name, and whether it shows legs,
 * enabled gates, a palette and the VPA axis.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutSScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public Boolean ShowLegs;
        public Boolean ShowEnabledGates;
        public Boolean ShowPalette;
        public PaletteType PaletteType;

        public Boolean ShowVpaAxis;
    }
}
