using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one total focusing method scrolling view. It has the same fields as the
    /// end view, plus ProjectionType.
    /// </summary>
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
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
        /// The unique ID of the layout (TFM-Scrolling-Scan).
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;

        public TotalFocusingMethodProjectionType ProjectionType;
        public bool ShowPalette;

        public PaletteType PaletteType;
    }
}
