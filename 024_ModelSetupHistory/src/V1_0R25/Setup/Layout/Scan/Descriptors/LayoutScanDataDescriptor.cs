/*
 * Selects the data a scan view draws: patch, group, context, data type and gate.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        public const int ShowAllcontext = int.MaxValue;

        public const int NoGate = int.MaxValue;

        public int PatchId;

        public int GroupId;

        public int ContextId;

        public DataType DataType;

        public bool UseCurrentGroup;

        public bool IsMultiGroup;

        /// <summary>
        /// Starts at int.MaxValue, the same value as NoGate and ShowAllcontext, so a new descriptor
        /// holds NoGate.
        /// </summary>
        public int GateId = 2147483647;
    }
}
