namespace ModelSetupHistory.V1_0R4.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes a Scan (A-Scan/B-Scan/C-Scan) displayable in a layout item.
    /// </summary>
    public class LayoutScanDataDescriptor
    {
        /// <summary>Identifier specifying that the whole list will be displayed.</summary>
        public const int ShowAllcontext = int.MaxValue;

        /// <summary>
        /// No gate
        /// </summary>
        public const int NoGate = int.MaxValue;

        /// <summary>Identifier for the Patch.</summary>
        public int PatchId;

        /// <summary>Identifier for the Group.</summary>
        public int GroupId;

        /// <summary>Identifier of the current context..</summary>
        public int ContextId;
        
        /// <summary>Identifier of the selected gate. If a gate is selected, it is the only gate displayed.</summary>
        public int GateId = NoGate;

        /// <summary>Kind of data to be displayed.</summary>
        public DataType DataType;

        /// <summary>
        /// If true, use the current group even it it has been deleted since a given element of the layout which uses it.
        /// </summary>
        public bool UseCurrentGroup;

        /// <summary>
        /// if True, The scan has data of multi group
        /// </summary>
        public bool IsMultiGroup;
    }
}
