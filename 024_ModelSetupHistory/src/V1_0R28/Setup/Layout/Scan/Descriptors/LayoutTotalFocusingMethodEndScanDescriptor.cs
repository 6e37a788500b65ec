/*
 * Settings for a total focusing method end view: graphic and data descriptors, scan ID and name,
 * and whether and which palette to show.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type LayoutTotalFucusingMethodEndScanDescriptor.
    /// </summary>
    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;

        public string Name;

        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
