namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Selects the patch, group, gate and context a scan view reads.
    /// </summary>
    public class LayoutScanDataDescriptor
    {
        public const int ShowAllcontext = 2147483647;
        public const int NoGate = 2147483647;

        public int PatchId;

        public int GroupId;

        /// <summary>
        /// Starts at NoGate (int.MaxValue); ShowAllcontext holds the same number.
        /// </summary>
        public int GateId = NoGate;

        public int ContextId;

        public DataType DataType;

        public bool UseCurrentGroup;

        public bool IsMultiGroup;
    }
}
