namespace ModelSetupHistory.V1_0R14.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes an empty Data displayable on screen.
    /// This scan type has no graphical representation.
    /// </summary>
    public class LayoutEmptyScanDescriptor
    {
        /// <summary>
        /// This type holds only an id and a name, with no graphic or data configuration.
        /// </summary>
        public int ScanID;
        public string Name;
    }
}
