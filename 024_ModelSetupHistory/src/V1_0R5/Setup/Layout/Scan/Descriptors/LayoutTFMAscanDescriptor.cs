/*
 * Holds plain public fields for one TFM AScan layout item: its graphic configuration, data
 * selection, identifier and name, with no behavior of its own.
 */
using ModelSetupHistory.V1_0R5.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R5.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Descriptor for TFM AScan.
    /// </summary>
    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;
        public string Name;
    }
}
