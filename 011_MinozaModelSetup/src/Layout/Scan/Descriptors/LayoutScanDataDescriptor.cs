/*
 * Says where a view's data comes from: the patch, group, context and gate ids, plus the data type.
 */
using System;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutScanDataDescriptor
    {
        public int PatchId;
        public int GroupId;
        public int ContextId;
        public int GateId = NoGate;
        public DataType DataType;

        /// <summary>
        /// Both constants are int.MaxValue, so GateId's default NoGate equals ShowAllcontext.
        /// </summary>
        public const int ShowAllcontext = int.MaxValue;
        public const int NoGate = int.MaxValue;

        public Boolean UseCurrentGroup;
        public Boolean IsMultiGroup;
    }
}
