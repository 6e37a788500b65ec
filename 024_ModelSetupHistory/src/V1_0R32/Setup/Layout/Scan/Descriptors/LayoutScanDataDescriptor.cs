/*
 * Points a scan view at its data by patch, group, context and gate IDs, with a data type and two
 * group flags; GateId starts at the NoGate marker.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        public int PatchId;
        public int GroupId;
        public int ContextId;
        public const int ShowAllcontext = int.MaxValue;
        public int GateId = NoGate;
        public const int NoGate = int.MaxValue;
        public DataType DataType;
        public bool UseCurrentGroup;
        public bool IsMultiGroup;
    }
}
