/*
 * Picks a scan view's data by patch, group, context, gate and data type, with current-group and
 * multi-group flags.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        #region Variables

        /// <summary>
        /// Both sentinels equal int.MaxValue, so they cannot be told apart by value alone.
        /// </summary>
        public const int ShowAllcontext = int.MaxValue;

        public const int NoGate = int.MaxValue;

        public int PatchId;

        public int GroupId;

        public int ContextId;

        public int GateId = NoGate;

        public DataType DataType;

        public bool UseCurrentGroup;

        public bool IsMultiGroup;
        #endregion
    }
}
