using Minoza.DataComponent;
using System.Collections.Generic;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Groups the per-group A-Scan and C-Scan buffer lists with the single buffer handed over for
    /// transfer; setters are protected, so only derived types fill them.
    /// </summary>
    public class GpuBufferInfos
    {
        /// <summary>
        /// Gets the B-Scan buffer list.
        /// </summary>
        public IReadOnlyList<IGpuAScanData> BScanBufferList { get; protected set; }
        /// <summary>
        /// Gets the C-Scan buffer list.
        /// </summary>
        public IReadOnlyList<IGpuCScanData> CScanBufferList { get; protected set; }

        /// <summary>
        /// Gets the buffer to transfer.
        /// </summary>
        public IGpuBufferData GpuBufferToTransfert { get; protected set; }
    }
}
