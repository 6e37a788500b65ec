/*
 * Holds a C-scan view's graphic and data descriptors, id, name, palette display settings, a data
 * source id and a vertical-orientation flag.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutCScanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowPalette;

        public PaletteType PaletteType;

        public int DataSourceId;

        public bool IsVertical;

        #endregion
    }
}
