/*
 * Describes a TFM A-scan view: graphic and data settings, id, name and a reference amplitude flag.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public Boolean ShowReferenceAmplitudeIndicators;
    }
}
