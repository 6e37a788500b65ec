/*
 * Picks the data a view shows by patch, group, context, gate and data type, plus group flags.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors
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
        /// GateId starts at the NoGate value, int.MaxValue, rather than 0.
        /// </summary>
        public int GateId = NoGate;
    }
}
