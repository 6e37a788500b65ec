/*
 * Read-only memory cubes for one group id: 16-bit A-scan amplitudes, raw A-scan and C-scan
 * records, and domain status bytes, each returned as a list.
 */
using Minoza.DataComponent.RawData;
using System.Collections.Generic;

namespace Minoza.DataComponent
{
    public interface IMemoryCubeAccessor
    {
        IReadOnlyList<IReadOnlyMemoryCube<short>> GetAscanAmplitude16ReadOnlyMemory(int groupId);
        IReadOnlyList<IReadOnlyMemoryCube<RawAScan>> GetAscanDataReadOnlyMemory(int groupId);
        IReadOnlyList<IReadOnlyMemoryCube<RawCScan>> GetCscanReadOnlyMemory(int groupId);
        IReadOnlyList<IReadOnlyMemoryCube<byte>> GetDomainStatusReadOnlyMemory(int groupId);
    }
}
