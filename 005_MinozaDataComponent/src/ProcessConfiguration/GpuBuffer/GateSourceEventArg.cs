#region Usings
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using System;
using System.Linq;
#endregion

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    /// <summary>
    /// GateSourceEventArgs
    /// </summary>
    public class GateSourceEventArg
    {
        /// <summary>
        /// Parameter copy of the Gate definition that raised this event.
        /// </summary>
        public CScanBuffer.GateDefinition Gate { get; set; }

        /// <summary>
        /// Index of the group that the gate definition came from
        /// </summary>
        public int Index { get; set; }
    }
}
