/*
 * Holds an S-scan view's graphic and data descriptors, id and name, flags for legs, enabled gates,
 * palette and VPA axis, and the palette type.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutSScanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        public bool ShowLegs;

        public bool ShowEnabledGates;

        public bool ShowPalette;

        public PaletteType PaletteType;

        public bool ShowVpaAxis;
        #endregion
    }
}
