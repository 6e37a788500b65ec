/*
 * Plain data for a C-scan layout view: graphic and data descriptors, scan identity and name,
 * palette options, a data source number and a vertical flag.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

#pragma warning disable CA1716

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type LayoutCScanDescriptor.
    /// </summary>
    public class LayoutCScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
        public int DataSourceId;
        public bool IsVertical;
    }
}
