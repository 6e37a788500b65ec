/*
 * Describes a TFM A-scan view: graphic and data descriptors, scan ID and name, and a reference
 * amplitude indicator flag.
 */
using System;
using ModelSetupHistory.V1_0R36.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R36.Setup.Layout.Scan.Descriptors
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
