using ModelSetupHistory.V1_0R2.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R2.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes a CScan Data displayable on screen.
    /// </summary>
    public class LayoutCScanDescriptor 
    {
        /// <summary>
        /// Both configuration references are null on a new instance. DataSourceId defaults to 0 and
        /// IsVertical to false, so the default orientation is horizontal.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;
        public string Name;

        /// <summary>
        /// If true, the palette is displayed.
        /// </summary>
        public bool ShowPalette;

        /// <summary>
        /// Kind of palette applied to the Scan.
        /// </summary>
        public PaletteType PaletteType;

        /// <summary>
        /// Current context for which is calculated the CScan
        /// </summary>
        public int DataSourceId;

        /// <summary>
        /// If true, the CScan will be vertical, otherwise it is horizontal.
        /// </summary>
        public bool IsVertical;
    }
}
