using ModelSetupHistory.V1_0R11.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R11.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes a SScan Data displayable on screen.
    /// </summary>
    public class LayoutSScanDescriptor
    {
        /// <summary>
        /// GraphicConfig is explicitly null and DataDescriptor has no initializer. Both must be
        /// assigned before axes, rotation or data source can be read.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// ScanID defaults to 0. Nothing in this class keeps it distinct from other descriptors'
        /// ids.
        /// </summary>
        public int ScanID;
        /// <summary>
        /// Gets or sets the name that identifies the layout item for UI purposes.
        /// </summary>
        public string Name;

        /// <summary>
        /// If true, the formation legs (therotical legs also named ray path) are displayed.
        /// </summary>
        public bool ShowLegs;

        /// <summary>
        /// If true, the enabled gates are displayed.
        /// </summary>
        public bool ShowEnabledGates;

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
