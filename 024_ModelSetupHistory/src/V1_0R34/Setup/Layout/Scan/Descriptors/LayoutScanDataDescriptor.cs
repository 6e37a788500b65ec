namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        /// <summary>
        /// Patch, group and context all default to zero.
        /// </summary>
        public int PatchId = 0;

        public int GroupId = 0;

        public int ContextId = 0;

        /// <summary>
        /// ShowAllcontext and NoGate share the value int.MaxValue. Only the field that holds the
        /// value tells which of the two is meant.
        /// </summary>
        public const int ShowAllcontext = int.MaxValue;

        /// <summary>
        /// Selects which data is displayed.
        /// GateID corresponds to a GateID enum.
        /// </summary>
        public const int NoGate = int.MaxValue;
        /// <summary>
        /// A new descriptor selects no gate until GateId is assigned.
        /// </summary>
        public int GateId = NoGate;

        public DataType DataType;

        /// <summary>True if we use the group selected on the Screen or False if we are displaying each group written in this xml file.</summary>
        public bool UseCurrentGroup;

        /// <summary>True if we create a Layout for all group present on this file.
        /// It means that each group will have its layout, with the scan choose in the settings.
        /// Obviously, useCurrentGroup has no meaning in this context.</summary>
        public bool IsMultiGroup;
    }
}
