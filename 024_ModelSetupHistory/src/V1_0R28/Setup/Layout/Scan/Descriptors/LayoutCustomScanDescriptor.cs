namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan configuration for scan type Custom.
    /// </summary>
    public class LayoutCustomScanDescriptor
    {
        /// <summary>
        /// The only display option stored for this scan type.
        /// </summary>
        public bool ShowReadings;
        public int ScanID;
        public string Name;
    }
}
