/*
 * Data for an S-scan view: graphic and data descriptors, scan identity and name, leg and
 * enabled-gate display flags, and palette settings; CA1716 warnings stay suppressed to the end of
 * the file.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;

#pragma warning disable CA1716
namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type LayoutSScanDescriptor.
    /// </summary>
    public class LayoutSScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowLegs;
        public bool ShowEnabledGates;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
