/*
 * Exposes read-only bunch metadata: production timestamp, bunch id and source cycle range.
 */
namespace Minoza.DataComponent
{
    public interface IGpuBufferHeader
    {
        long BunchProductionTimestamp { get; }
        ulong BunchId { get; }
        ulong FirstSourceCycleID { get; }
        ulong LastSourceCycleID { get; }
    }
}
