/*
 * Selects the data a scan shows by patch, group, context, gate and data type.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors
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
        /// Defaults to NoGate. ShowAllcontext shares the same value, int.MaxValue.
        /// </summary>
        public int GateId = NoGate;
    }
}
