/*
 * Holds a total focusing method scrolling view's graphic and data descriptors, id, name,
 * projection type and palette display settings.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public TotalFocusingMethodProjectionType ProjectionType;

        public bool ShowPalette;

        public PaletteType PaletteType;

        #endregion
    }
}
