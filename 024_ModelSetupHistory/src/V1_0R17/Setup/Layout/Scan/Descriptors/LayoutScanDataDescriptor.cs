/*
 * Selects the data a scan shows. NoGate and ShowAllcontext both equal int.MaxValue; GateId starts
 * at NoGate, while ContextId starts at 0.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        public const int ShowAllcontext = int.MaxValue;
        public const int NoGate = int.MaxValue;
        public int PatchId;
        public int GroupId;
        public int GateId = NoGate;
        public int ContextId;
        public DataType DataType;
        public bool UseCurrentGroup;
        public bool IsMultiGroup;
    }
}
