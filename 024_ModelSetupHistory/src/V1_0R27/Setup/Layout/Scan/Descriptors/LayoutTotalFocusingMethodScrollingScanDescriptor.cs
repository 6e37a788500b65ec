/*
 * Describes a total focusing method scrolling view: graphic and data configuration, scan ID, name,
 * projection type and palette settings.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Configuration;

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
