/*
 * Holds naming data for diagnostics: the calling member's name, a debug name, a namespace, a
 * numeric identifier and an optional hook.
 */
using System;
using System.Runtime.CompilerServices;

namespace BaseUtil.Net
{
    public class DebugInformation
    {
        public string OwnerName { get; set; }
        public string DebugName { get; set; }
        public string NameSpace { get; set; }
        public Int32 UniqueID { get; set; }

        /// <summary>
        /// With OwnerName "Init", DebugName "Main" and UniqueID 7 this gives "Init:Main:7"; an
        /// unset DebugName yields "Init::7".
        /// </summary>
        public string FullName { get { return OwnerName + ":" + DebugName + ":" + UniqueID; } }
        public IDiagnosticHook Hook { get; set; }


        /// <summary>
        /// When callerName is omitted, C# fills it with the calling member's name.
        /// </summary>
        public DebugInformation(int uniqueId, [CallerMemberName] string callerName = null)
        {
            OwnerName = callerName;
            UniqueID = uniqueId;
        }
    }
}
