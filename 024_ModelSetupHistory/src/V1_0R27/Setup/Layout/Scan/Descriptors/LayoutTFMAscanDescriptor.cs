/*
 * Holds a TFM A-scan view's graphic and data configuration, scan ID and name.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using Configuration;

    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;
    }
}
