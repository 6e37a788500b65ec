/*
 * Settings for a total focusing method scrolling view: graphic and data descriptors, scan ID and
 * name, a projection type, and palette visibility and choice.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type LayoutTotalFucusingMethodScrollingScanDescriptor.
    /// </summary>
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public TotalFocusingMethodProjectionType ProjectionType;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
