using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one total focusing method end view: axes, data source and palette.
    /// PaletteType is kept while ShowPalette is false.
    /// </summary>
    public class LayoutTotalFocusingMethodEndScanDescriptor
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
        /// The unique ID of the layout (TFM-End-Scan).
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
