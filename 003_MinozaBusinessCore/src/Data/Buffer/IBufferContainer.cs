/*
 * Exposes four read-only maps from an integer key to a dirty-tracking C-scan reader, one for each
 * of the C-scan, top and side total focusing method, and B-scan views.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data.Buffer
{
    public interface IBufferContainer
    {
        IReadOnlyDictionary<int, ICScanDataBufferDirtyReader> CScanBuffers { get; }
        IReadOnlyDictionary<int, ICScanDataBufferDirtyReader> TotalFocusingMethodTopScanBuffers { get; }
        IReadOnlyDictionary<int, ICScanDataBufferDirtyReader> TotalFocusingMethodSideScanBuffers { get; }
        IReadOnlyDictionary<int, ICScanDataBufferDirtyReader> BScanBuffers { get; }
    }
}
