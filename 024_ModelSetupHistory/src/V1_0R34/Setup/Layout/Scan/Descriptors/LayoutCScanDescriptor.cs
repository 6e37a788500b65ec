using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one C-scan view. Unlike the other scan views, it also stores DataSourceId
    /// and whether the view is drawn vertically.
    /// </summary>
    public class LayoutCScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// The unique ID of the layout (C-Scan) Gate to show.
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;

        public bool ShowPalette;
        public PaletteType PaletteType;
        public int DataSourceId;
        public bool IsVertical;
    }
}
