namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>Reserved for custom applications.</summary>
    public class LayoutCustomScanDescriptor
    {
        /// <summary>
        /// Only used in this software.
        /// </summary>
        public bool ShowReadings;

        /// <summary>
        /// The unique ID of Custom Plugin.
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;
    }
}
