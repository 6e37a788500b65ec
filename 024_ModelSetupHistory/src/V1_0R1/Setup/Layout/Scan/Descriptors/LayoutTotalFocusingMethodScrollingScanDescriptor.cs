using ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes the Total focusing method Data displayable on screen.
    /// </summary>
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        /// <summary>
        /// Both configuration references start null. ProjectionType and PaletteType default to
        /// their enums' zero values, and ShowPalette to false.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;
        public string Name;

        /// <summary>
        /// Kind of projection applied to the Scan.
        /// </summary>
        public TotalFocusingMethodProjectionType ProjectionType;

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
