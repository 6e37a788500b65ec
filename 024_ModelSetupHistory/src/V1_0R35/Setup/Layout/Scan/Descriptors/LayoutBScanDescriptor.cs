/*
 * Holds a B-scan view's graphic and data descriptors, id and name, whether a palette is shown, and
 * which palette type is used.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutBScanDescriptor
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
