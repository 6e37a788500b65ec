namespace ModelSetupHistory.V1_0R0.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes a custom Data displayable on screen.
    /// </summary>
    public class LayoutCustomScanDescriptor
    {
        /// <summary>
        /// If true, the readings are displayed.
        /// </summary>
        public bool ShowReadings;

        /// <summary>
        /// ScanID defaults to 0 and Name to null on a new instance.
        /// </summary>
        public int ScanID;
        public string Name;
    }
}
