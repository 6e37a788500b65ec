/*
 * Holds a total focusing method end view's graphic and data descriptors, id, name and palette
 * display settings.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowPalette;

        public PaletteType PaletteType;

        #endregion
    }
}
