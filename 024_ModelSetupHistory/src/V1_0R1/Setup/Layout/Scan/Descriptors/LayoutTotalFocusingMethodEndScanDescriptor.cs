using ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes the Total focusing method Data displayable on screen.
    /// </summary>
    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        /// <summary>
        /// Both configuration references start null. ShowPalette defaults to false and PaletteType
        /// to the enum's zero value.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;
        /// <summary>
        /// Gets or sets the name that identifies the layout item for UI purposes.
        /// </summary>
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
