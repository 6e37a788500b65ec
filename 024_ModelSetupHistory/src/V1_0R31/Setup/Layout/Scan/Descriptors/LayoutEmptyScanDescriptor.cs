namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// This is a blank cell with nothing to display
    /// </summary>
    /// This was built for XL Multi Group
    public class LayoutEmptyScanDescriptor
    {
        /// <summary>
        /// Only identity fields, since the cell displays nothing.
        /// </summary>
        public int ScanID;
        public string Name;
    }
}
