using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Saved settings of one S-scan view. Besides the shared axes and data source, it stores leg,
    /// gate and palette display options and the ShowVpaAxis flag.
    /// </summary>
    public class LayoutSScanDescriptor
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
        /// The unique ID of the layout (S-Scan).
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;

        public bool ShowLegs;

        /// <summary>
        /// Only used in this software
        /// </summary>
        public bool ShowEnabledGates;

        public bool ShowPalette;
        public PaletteType PaletteType;
        public bool ShowVpaAxis;
    }
}
