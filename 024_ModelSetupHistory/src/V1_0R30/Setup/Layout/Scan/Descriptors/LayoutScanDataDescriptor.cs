/*
 * Picks the data a scan view shows by patch, group, gate, context and data type.
 */
namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        public const int ShowAllcontext = int.MaxValue;
        public const int NoGate = int.MaxValue;

        public int PatchId;
        public int GroupId;
        /// <summary>
        /// A new descriptor starts at NoGate, which is int.MaxValue, while ContextId starts at 0
        /// rather than ShowAllcontext.
        /// </summary>
        public int GateId = NoGate;
        public int ContextId;
        public DataType DataType;
        public bool UseCurrentGroup;
        public bool IsMultiGroup;
    }
}
