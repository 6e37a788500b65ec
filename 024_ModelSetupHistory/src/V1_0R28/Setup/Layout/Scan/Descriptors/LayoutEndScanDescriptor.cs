/*
 * Holds an END scan view's graphic configuration, data descriptor, scan identity, name and palette
 * settings, with no behaviour of its own.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type END.
    /// </summary>
    public class LayoutEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanId;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
