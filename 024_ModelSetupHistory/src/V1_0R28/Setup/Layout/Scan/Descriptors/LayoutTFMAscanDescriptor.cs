/*
 * Data for a TFM A-scan view, holding only graphic and data descriptors, a scan ID and a name,
 * with CA1716 warnings suppressed.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

#pragma warning disable CA1716
namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describe scan configuration for type TotalFocusingMethodAscan.
    /// </summary>
    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
    }
}
