namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     This class describe a empty scan configuration.
    /// </summary>
    public class LayoutEmptyScanDescriptor
    {
        /// <summary>
        /// Holds identity only; there is no graphic or data configuration.
        /// </summary>
        public int ScanID;
        public string Name;
    }
}
