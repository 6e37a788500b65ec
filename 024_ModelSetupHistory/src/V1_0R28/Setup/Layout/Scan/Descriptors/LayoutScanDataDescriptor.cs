using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    ///     Describe scan data configuration for type LayoutScanDataDescriptor.
    /// </summary>
    public class LayoutScanDataDescriptor
    {
        /// <summary>
        /// Both sentinels are int.MaxValue, so a test against one also matches the other.
        /// </summary>
        public const int ShowAllcontext = int.MaxValue;
        public const int NoGate = int.MaxValue;

        /// <summary>
        /// Ids carry no range checks here. GateId starts at NoGate, so a setup without a gate
        /// element reads as no gate.
        /// </summary>
        public int PatchId;
        public int GroupId;
        public int ContextId;

        /// <summary>
        ///     Type of the data acquisition Raw or Rectified.
        /// </summary>
        public DataType DataType;

        /// <summary>
        ///     Chooses whether to use the current group as defined by the UGS or select a new group with the display control.
        /// </summary>
        public bool UseCurrentGroup;

        /// <summary>
        ///     Determines whether the scan should display all the groups produced by a group set.
        /// </summary>
        public bool IsMultiGroup;

        /// <summary>
        ///     Determines which gate signals are used to build the B-Scan.
        ///     If the BScanData Type is set to Raw, it is Read only.
        /// </summary>
        public int GateId = NoGate;
    }
}
