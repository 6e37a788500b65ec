/*
 * Points a scan view at its data by patch, group, context and gate, with flags for the current
 * group and for multiple groups.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        public int PatchId;
        public int GroupId;
        public int ContextId;
        public DataType DataType;
        public bool UseCurrentGroup;

        public bool IsMultiGroup;
        /// <summary>
        /// Starts at the NoGate sentinel, int.MaxValue, rather than at 0.
        /// </summary>
        public int GateId = NoGate;

        public const int ShowAllcontext = int.MaxValue;
        public const int NoGate = int.MaxValue;
    }
}
