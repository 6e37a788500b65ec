using ModelSetupHistory.V1_0R6.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R6.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes the Slot End Data displayable on screen.
    /// </summary>
    public class LayoutEndScanDescriptor
    {
        /// <summary>
        /// This field is named GraphicConfiguration, not GraphicConfig, and has no explicit
        /// initializer. It still defaults to null.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfiguration;

        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// The id is spelled ScanId here, unlike ScanID in most descriptors. Anything mapping
        /// members by name sees a different name.
        /// </summary>
        public int ScanId;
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
