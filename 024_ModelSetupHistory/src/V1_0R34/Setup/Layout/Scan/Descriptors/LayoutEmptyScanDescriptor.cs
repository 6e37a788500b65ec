namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Represents a non-functional Layout Item.
    /// Can be used for invalid View configurations, or to identify
    /// Nodes with no child Scans.
    /// </summary>
    public class LayoutEmptyScanDescriptor
    {
        /// <summary>
        /// The ID of the Empty layout will always be zero.
        /// </summary>
        public int ScanID;

        /// <summary>
        /// Only used in this software.
        /// </summary>
        public string Name;
    }
}
