using ModelSetupHistory.V1_0R8.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R8.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes a BScan Data displayable on screen.
    /// </summary>
    public class LayoutBScanDescriptor 
    {
        /// <summary>
        /// GraphicConfig is explicitly null and DataDescriptor has no initializer. A new descriptor
        /// carries neither until both are assigned.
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
    }
}
