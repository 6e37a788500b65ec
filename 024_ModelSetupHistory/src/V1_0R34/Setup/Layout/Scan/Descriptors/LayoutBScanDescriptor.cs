using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one B-scan view. PaletteType is stored even when ShowPalette is false, so
    /// the choice is kept while the palette is hidden.
    /// </summary>
    public class LayoutBScanDescriptor
    {
        /// <summary>
        /// Configuration of the applied axes.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig;

        /// <summary>
        /// Definition of data to show.
        /// </summary>
        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// The unique ID of the layout (B-Scan).
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;

        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
