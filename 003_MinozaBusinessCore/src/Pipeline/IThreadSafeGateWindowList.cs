/*
 * Gate id list intended for use across threads. Readers pass their own list by ref to be filled.
 * TryGetGateIdsIfChanged returns a bool that signals whether the ids changed.
 */
using System.Collections.Generic;


namespace Minoza.BusinessCore.Pipeline
{
    public interface IThreadSafeGateWindowList
    {
        void ReplaceGateIds(IReadOnlyList<ushort> gateIds);

        bool TryGetGateIdsIfChanged(ref List<ushort> gateIds);

        void GetGateIds(ref List<ushort> gateIds);
    }
}
