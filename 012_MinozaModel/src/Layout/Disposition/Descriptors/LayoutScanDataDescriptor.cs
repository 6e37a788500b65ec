/*
 * Identifies where a scan's data comes from: patch, group, context and gate ids plus a data type,
 * with flags for using the current group or several groups.
 */
using Minoza.Model.Data;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutScanDataDescriptor
    {
        public bool UseCurrentGroup { get; set; }
        public bool IsMultiGroup { get; set; }
        public int PatchId { get; set; }
        public int GroupId { get; set; }
        public int ContextId { get; set; }
        public int GateId { get; set; }
        public DataType DataType { get; set; }
    }
}
